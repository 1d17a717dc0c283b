/*
 * Groups the effects on one slice object, picks which one plays for each transition, and forwards
 * update, reset and position calls to them. LayerManager calls Init when a transition starts and
 * UpdateSlice each frame until it returns true.
 */
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	public class LayerSlice : MonoBehaviour
	{
		/// <summary>
		/// Slices with equal values play together; lower values play first when adding and last
		/// when removing.
		/// </summary>
		public int InsertionOrder = 1;
		
		LayerSliceEffect mEffect;
		LayerSliceEffect mFadeEffect;
		LayerSliceEffect mMovementEffect;
		LayerSliceEffect mEffectiveEffect;
		
		private void Awake ()
		{
			var effects = this.GetComponents<LayerSliceEffect> ();
			
			// Exactly two effects are taken as a movement plus fade pair; otherwise the first
			// effect found is used alone, or none, which makes an empty slice.
			if (effects.Length == 2) {
				this.mMovementEffect = this.GetComponent<LayerSliceEffectMovement> ();
				this.mFadeEffect = this.GetComponent<BaseLayerSliceEffectFade> ();
			} else {
				this.mEffect = this.GetComponent<LayerSliceEffect> ();
			}
		}
		
		public void Reset ()
		{
			if (this.mEffect != null) {
				this.mEffect.Reset ();
			}
			
			if (this.mMovementEffect != null) {
				this.mMovementEffect.Reset ();
			}
			
			if (this.mFadeEffect != null) {
				this.mFadeEffect.Reset ();
			}
		}

		
		/// <summary>
		/// With both effects, adding plays movement unless unstacking and removing plays fade
		/// unless unstacking, so each case uses one of the two.
		/// </summary>
		public void Init (bool removing, bool unstacking)
		{
			if (this.mEffect != null) {
				this.mEffectiveEffect = this.mEffect;
				this.mEffect.Init (removing);
			} else if (this.mMovementEffect != null && this.mFadeEffect != null) {
				if (removing) {
					if (unstacking) {
						this.mEffectiveEffect = this.mMovementEffect;
						this.mMovementEffect.Init (removing);
					} else {
						this.mEffectiveEffect = this.mFadeEffect;
						this.mFadeEffect.Init (removing);
					}
				} else {
					if (unstacking) {
						this.mEffectiveEffect = this.mFadeEffect;
						this.mFadeEffect.Init (removing);
					} else {
						this.mEffectiveEffect = this.mMovementEffect;
						this.mMovementEffect.Init (removing);
					}
				}
			}
		}
		
		public bool UpdateSlice (float deltaTime)
		{
			//we're handling an empty slice
			if (this.mEffectiveEffect == null) {
				return true;
			} else {
				return this.mEffectiveEffect.UpdateEffect (deltaTime);
			}
		}
		
		public void OnLayerPositionSet ()
		{
			if (this.mEffect != null) {
				this.mEffect.OnLayerPositionSet ();
			} else if (this.mMovementEffect != null && this.mFadeEffect != null) {
				this.mMovementEffect.OnLayerPositionSet ();
				this.mFadeEffect.OnLayerPositionSet ();
			}
		}
		
	}
}
