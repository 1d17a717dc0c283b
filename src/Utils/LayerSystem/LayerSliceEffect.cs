/*
 * Base for slice animations: Init resets timing and calls the subclass setup, and UpdateEffect
 * runs a small phase machine around CustomUpdate, returning true once the effect is done.
 */
using UnityEngine;
using peldador.Utils.LayerSystem;

namespace peldador.Utils.LayerSystem
{
	[RequireComponent(typeof (LayerSlice))]
	public abstract class LayerSliceEffect : MonoBehaviour
	{
		public Vector3 OriginalPosition { 
			get { 
				return this._mInitialPosition;
			}
			private set {
				this._mInitialPosition = value;
			}
		}
		
		enum EffectUpdatePhases
		{
			WaitingToBegin,
			Playing,
			WaitingToPassToNext
		}
		
		[SerializeField]
		private float _timeToBegin;

		[SerializeField]
		private float _timeToPassToNext;
		
		private float mCurrentTime;
		private EffectUpdatePhases mCurrentPhase;
		private Vector3 _mInitialPosition;
		private bool mRemoving;
		
		public abstract void Reset ();
		
		protected abstract void CustomInit (bool removing);
		
		/// <summary>
		/// Removal starts directly in Playing; adding first waits _timeToBegin.
		/// </summary>
		public void Init (bool removing)
		{
			this.mCurrentTime = 0.0f;
			this.mRemoving = removing;
			
			if (removing) {
				this.mCurrentPhase = EffectUpdatePhases.Playing;		
			} else {
				this.mCurrentPhase = EffectUpdatePhases.WaitingToBegin;
			}
			
			this.CustomInit (removing);
		}
		
		protected abstract bool CustomUpdate (float deltaTime);
		
		public bool UpdateEffect (float deltaTime)
		{
			// Removing returns CustomUpdate's result directly, skipping both waits.
			if (this.mRemoving) {
				return this.CustomUpdate (deltaTime);
			} else {
				if (this.mCurrentPhase == EffectUpdatePhases.WaitingToBegin || this.mCurrentPhase == EffectUpdatePhases.WaitingToPassToNext) {
					// The waits count Time.deltaTime rather than the parameter; LayerManager
					// passes Time.deltaTime, so the two agree there.
					this.mCurrentTime += Time.deltaTime;
					
					// Example: _timeToBegin 0.2 at 0.1 s per frame switches to Playing on the
					// second frame without calling CustomUpdate that frame; after CustomUpdate
					// finishes, time restarts and true comes once _timeToPassToNext has passed.
					if (this.mCurrentTime >= (this.mCurrentPhase == EffectUpdatePhases.WaitingToBegin ? this._timeToBegin : this._timeToPassToNext)) {
						if (this.mCurrentPhase == EffectUpdatePhases.WaitingToBegin) {	
							this.mCurrentPhase = EffectUpdatePhases.Playing;	
						} else if(this.mCurrentPhase == EffectUpdatePhases.WaitingToPassToNext) {
							return true;
						}
					}
				} else if (this.mCurrentPhase == EffectUpdatePhases.Playing) {
					bool shallPass = this.CustomUpdate (deltaTime);

					if (shallPass) {
						this.mCurrentPhase = EffectUpdatePhases.WaitingToPassToNext;
						this.mCurrentTime = 0.0f;
					}
				} else {
					return true;
				}
				
				return false;
			}
		}

		/// <summary>
		/// Called after the layer is placed, so OriginalPosition is the slice's resting world
		/// position.
		/// </summary>
		public virtual void OnLayerPositionSet ()
		{
			this.OriginalPosition = this.transform.position;
		}
	}
}
