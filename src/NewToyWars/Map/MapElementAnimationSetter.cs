/*
 * Tracks which map elements still owe their animation, with SaveManager as the store and
 * MapElementsDatabase supplying every element identification. Each element has only one animation,
 * so the overloads that take an animation name are blocked and replaced by ones that take only the
 * element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Map.AnimatedElements;
using peldador.Utils;

namespace peldador.NewToyWars.Map
{
	public class MapElementAnimationSetter : BaseElementAnimationSetter<MapElementIdentification, MapElementShortcut, string>
	{

		/// <summary>
		/// The single animation key; the base constructor makes one pending list for it, and every
		/// public overload here passes it.
		/// </summary>
		const string DEFAULT_ANIMATION_NAME = "";

		private MapElementAnimationSetter () : base ()
		{

		}

		private static MapElementAnimationSetter _sInstance = null;

		public static MapElementAnimationSetter Instance {
			get {
				if (_sInstance == null) {
					_sInstance = new MapElementAnimationSetter ();
				}
				return _sInstance;
			}
		}

		protected override bool IsPendingAnimationLocally (MapElementIdentification identification, string animationType)
		{
			return SaveManager.IsPendingAnimation (identification, animationType);
		}

		protected override void SetIsPendingAnimationLocally (MapElementIdentification identification, string animationType, bool isPending)
		{
			SaveManager.SetIsPendingAnimation (identification, animationType, isPending);
		}

		protected override IEnumerable<string> EnumerateAnimations ()
		{
			yield return DEFAULT_ANIMATION_NAME;
		}

		protected override IEnumerable<MapElementIdentification> EnumerateElements ()
		{
			return MapElementsDatabase.Instance.Entries.GetAllIdentifications ();
		}

		/// <summary>
		/// Obsolete with error set to true turns any call made through this type into a compile
		/// error; the override still forwards to the base, so calls through the base type keep
		/// working.
		/// </summary>
		[Obsolete ("Método não suportado atualmente! Utilize o outro overload!", true)]
		public override bool HasAnimationPending (MapElementIdentification element, string animation)
		{
			return base.HasAnimationPending (element, animation);
		}

		[Obsolete ("Método não suportado atualmente! Utilize o outro overload!", true)]
		public override void AddPendingAnimation (MapElementIdentification element, string animation)
		{
			base.AddPendingAnimation (element, animation);
		}

		[Obsolete ("Método não suportado atualmente! Utilize o outro overload!", true)]
		public override void RemovePendingAnimation (MapElementIdentification element, string animation)
		{
			base.RemovePendingAnimation (element, animation);
		}

		/// <summary>
		/// Checks the single list for this element, e.g. it gives true once
		/// AddPendingAnimation(element) has run and before RemovePendingAnimation(element) runs.
		/// </summary>
		public bool HasAnimationPending(MapElementIdentification element)
		{
			return base.HasAnimationPending (element, DEFAULT_ANIMATION_NAME);
		}
		
		public void AddPendingAnimation(MapElementIdentification element)
		{
			base.AddPendingAnimation (element, DEFAULT_ANIMATION_NAME);
		}
		
		public void RemovePendingAnimation(MapElementIdentification element)
		{
			base.RemovePendingAnimation (element, DEFAULT_ANIMATION_NAME);
		}
	}
}
