/*
 * Tracks, for each animation type, the elements that still owe that animation, and mirrors every
 * change into a subclass-defined store through IsPendingAnimationLocally and
 * SetIsPendingAnimationLocally. The constructor creates one empty list per type, Load fills the
 * lists from the store, and Add/Remove keep list and store in step. CreateQueue turns the pending
 * entries into play actions for the given element instances, grouped per type and ordered by
 * identification, without clearing anything pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using peldador.Utils;

namespace peldador.NewToyWars.Map
{

	/// <summary>
	/// Classe que determina as animações que serão executadas em um tipo de <see cref="peldador.NewToyWars.Map.IElementAnimationPlayer`2"/>
	/// </summary>
	public abstract class BaseElementAnimationSetter<TIdentification,TElement,TAnimationType> where TIdentification : IComparable<TIdentification>
		where TElement : IElementAnimationPlayer<TAnimationType,TIdentification>
	{

		/// <summary>
		/// Pairs an element with the animation it plays, so an override of GetLevelsToPlayAnimation
		/// can return entries whose type differs from the one asked for.
		/// </summary>
		protected class AnimationAndIdentification
		{
			private TAnimationType _mAnimationType;
			private TIdentification _mIdentification;
			public  AnimationAndIdentification (TAnimationType animationType, TIdentification identification)
			{
				this._mAnimationType = animationType;
				this._mIdentification = identification;
			}
			
			public TAnimationType AnimationType { get { return _mAnimationType; } }
			public TIdentification Identification { get { return _mIdentification; } }
		}
			
		protected abstract bool IsPendingAnimationLocally (TIdentification identification, TAnimationType animationType);
		protected abstract void SetIsPendingAnimationLocally (TIdentification identification, TAnimationType animationType, bool isPending);

		protected abstract IEnumerable<TAnimationType> EnumerateAnimations ();
		protected abstract IEnumerable<TIdentification> EnumerateElements ();
			
		/// <summary>
		/// Keys are fixed at construction; the lists may hold the same identification more than
		/// once, since adds are not deduplicated.
		/// </summary>
		private Dictionary<TAnimationType, List<TIdentification>> mPendingElementAnimationsDictionary = new Dictionary<TAnimationType, List<TIdentification>> ();
			
		public BaseElementAnimationSetter ()
		{
			
			// EnumerateAnimations is virtual and runs here before the subclass constructor body,
			// so overrides must not rely on subclass fields.
			foreach (var value in EnumerateAnimations()) {
				mPendingElementAnimationsDictionary.Add (value, new List<TIdentification> ());
			}
		}
			
		public void Load ()
		{
			// Appends without clearing first, so it expects the empty lists built by the
			// constructor; the store is queried once per element and type, e.g. 10 elements and 3
			// types give 30 lookups.
			foreach (var map in EnumerateElements()) {
				
				foreach (TAnimationType animType in mPendingElementAnimationsDictionary.Keys) {
					
					if (IsPendingAnimationLocally(map, animType)) {
						mPendingElementAnimationsDictionary [animType].Add (map);
					}
					
				}
				
			}
				
		}
			
		public virtual bool HasAnimationPending (TIdentification element, TAnimationType animation)
		{
			// Throws KeyNotFoundException for an animation that EnumerateAnimations did not
			// return.
			return mPendingElementAnimationsDictionary[animation].Contains (element);
		}

		public bool HasAnimationPending(TAnimationType animation)
		{
			return mPendingElementAnimationsDictionary[animation].Count > 0;
		}
		
		public bool HasAnyAnimationPending (TIdentification element)
		{
			foreach (TAnimationType animation in mPendingElementAnimationsDictionary.Keys) {
				if (HasAnimationPending (element, animation)) {
					return true;
				}
			}
			
			return false;
		}

		public bool HasAnyAnimationPending()
		{
			foreach (TAnimationType animType in mPendingElementAnimationsDictionary.Keys)
			{
				bool hasAnimationPending = HasAnimationPending(animType);

				if (hasAnimationPending)
				{
					return true;
				}
			}

			return false;
		}
		
		public virtual void AddPendingAnimation (TIdentification element, TAnimationType animation)
		{
			List<TIdentification> elementAnimationList = mPendingElementAnimationsDictionary [animation];

			// Duplicates are kept: adding the same element twice leaves two entries, and one
			// RemovePendingAnimation drops only one of them while the store is set to false.
			elementAnimationList.Add (element);

			SetIsPendingAnimationLocally (element, animation, true);
		}
		
		public virtual void RemovePendingAnimation (TIdentification element, TAnimationType animation)
		{
			List<TIdentification> elementAnimationList = mPendingElementAnimationsDictionary [animation];

			elementAnimationList.Remove (element);

			SetIsPendingAnimationLocally (element, animation, false);
		}
		
		public void RemovePendingAnimations (TIdentification element, Predicate<TAnimationType> predicate)
		{
			// Only the list contents change inside the loop, not the dictionary keys, so
			// enumerating Keys while removing stays valid.
			foreach (TAnimationType animation in mPendingElementAnimationsDictionary.Keys) {
				if (HasAnimationPending (element, animation) && predicate (animation)) {
					RemovePendingAnimation (element, animation);
				}
			}
		}
		
		public void RemovePendingAnimations (TIdentification element)
		{
			RemovePendingAnimations (element, delegate(TAnimationType animationType) {
				return true;
			});
		}

		#region MapManager
		
		
		public void ClearAllPendingAnimations ()
		{
			foreach (TAnimationType animation in mPendingElementAnimationsDictionary.Keys) {
				
				foreach (TIdentification mapId in mPendingElementAnimationsDictionary[animation]) {
					SetIsPendingAnimationLocally (mapId, animation, false);
				}
				
				mPendingElementAnimationsDictionary [animation].Clear ();
				
			}
		}
			
		public Queue<BasePlayActionContainer> CreateQueue (TElement[] elements)
		{
			Queue<BasePlayActionContainer> animationsToPlay = new Queue<BasePlayActionContainer> ();
			
			Dictionary<TIdentification, TElement> identificationToElementDictionary = new Dictionary<TIdentification, TElement> ();
			HashSet<TElement> elementsAlreadyRequestedForPlayingAnimation = new HashSet<TElement> ();
			
			foreach (TElement element in elements) {
				// Dictionary.Add throws if two elements share an identification; every pending
				// identification must also be among the elements, or the lookup below throws.
				identificationToElementDictionary.Add (element.Identification, element);
			}
			
			foreach (TAnimationType animation in mPendingElementAnimationsDictionary.Keys) {
				
				AnimationAndIdentification[] animationsToPlayArray = GetLevelsToPlayAnimation (animation, mPendingElementAnimationsDictionary)
					.NewOrderBy (animationAndIdentification => animationAndIdentification.Identification).ToArray ();

				foreach (AnimationAndIdentification animationAndIdentification in animationsToPlayArray) {
					
					TIdentification mapID = animationAndIdentification.Identification;
					TAnimationType anim = animationAndIdentification.AnimationType;
					TElement identification = identificationToElementDictionary [mapID];
					
					// HashSet.Add returns true only the first time, so each element is prepared
					// once, with the first animation queued for it, even when it has several
					// pending.
					if (elementsAlreadyRequestedForPlayingAnimation.Add (identification)) {
						identification.PrepareForPlayingMapElementAnimation (anim);
					}
					
					// Every pending pair becomes one queued action; this method leaves the pending
					// lists and the store unchanged.
					animationsToPlay.Enqueue (new PlayActionContainer<TAnimationType, TIdentification> (identification, anim, 0.8f));
				}
				
			}
			
			return animationsToPlay;
		}

		/// <summary>
		/// Dado um tipo de animação, retorna quais os elementos dispostos nos parametros a tocarão.
		/// </summary>
		/// <returns>
		/// The levels to play animation.
		/// </returns>
		/// <param name='animation'>
		/// Animation.
		/// </param>
		/// <param name='availableAnimationsAndElements'>
		/// Available animations and elements.
		/// </param>
		protected virtual AnimationAndIdentification[] GetLevelsToPlayAnimation (TAnimationType animation, Dictionary<TAnimationType, List<TIdentification>> availableAnimationsAndElements)
		{
			// By default, one pair is built per pending identification of the requested type, in
			// list order.
			List<AnimationAndIdentification> elementsToPlayAnimation = new List<AnimationAndIdentification> ();
			availableAnimationsAndElements [animation].ForEach (identification =>
			                                                    {
				elementsToPlayAnimation.Add (new AnimationAndIdentification (animation, identification));
			});
			return elementsToPlayAnimation.ToArray ();
		}


		#endregion
	}
}
