/*
 * Fades a slice's colors in when its layer is added and out when it is removed, by lerping the
 * alpha of each color container the subclass supplies between zero and its captured value.
 * CustomInit snapshots the current colors and builds start and end colors, CustomUpdate advances
 * elapsed time and applies the lerp until _time is reached, and Reset writes the snapshot back.
 */
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	public abstract class BaseLayerSliceEffectFade : LayerSliceEffect
	{
		/// <summary>
		/// Fade duration in seconds; with zero or less, the first update jumps straight to the end
		/// colors.
		/// </summary>
		[SerializeField]
		private float _time;
		
		private float mElapsedTime;
		
		private IColorContainer[] mColorContainers;
		private Color[] mInitialColors;
		private Color[] mFinalColors;
		private Color[] mOriginalInitialColors;
		private Color[] mOriginalFinalColors;
		
		protected abstract IColorContainer[] GetColorContainers ();
		
		protected override void CustomInit (bool removing)
		{
			this.mColorContainers = this.GetColorContainers ();
			
			this.mInitialColors = new Color[this.mColorContainers.Length];
			this.mFinalColors = new Color[this.mColorContainers.Length];
			this.mOriginalInitialColors = new Color[this.mColorContainers.Length];
			this.mOriginalFinalColors = new Color[this.mColorContainers.Length];
			
			for (int i = 0; i < this.mColorContainers.Length; i++) {
				this.mOriginalInitialColors[i] = new Color (mColorContainers[i].Color.r, 
				                                            mColorContainers[i].Color.g, 
				                                            mColorContainers[i].Color.b, 
				                                            mColorContainers[i].Color.a);
				this.mOriginalFinalColors[i] = new Color (mColorContainers[i].Color.r, 
				                                          mColorContainers[i].Color.g, 
				                                          mColorContainers[i].Color.b,
				                                          mColorContainers[i].Color.a);
			}
			
			this.mElapsedTime = 0.0f;
			
			// Adding gives alphaMod 0, so alpha goes from 0 to the captured value (fade in);
			// removing gives 1, the reverse. Example: captured alpha 0.8 while removing fades from
			// 0.8 to 0.
			float alphaMod = removing ? 1.0f : 0.0f;
			
			for (int i = 0; i < this.mColorContainers.Length; i++) {				
				this.mInitialColors[i] = new Color (this.mOriginalInitialColors[i].r, 
				                                    this.mOriginalInitialColors[i].g, 
				                                    this.mOriginalInitialColors[i].b,
				                                    this.mOriginalInitialColors[i].a * alphaMod);
				this.mFinalColors[i] = new Color (this.mOriginalFinalColors[i].r, 
				                                  this.mOriginalFinalColors[i].g, 
				                                  this.mOriginalFinalColors[i].b,
				                                  this.mOriginalFinalColors[i].a * (1.0f - alphaMod));
			}
			// Applies the start colors at once, so an entering slice shows nothing at full alpha
			// before its first update.
			this.SetColors (0.0f);
		}
		
		/// <summary>
		/// Requires CustomInit to have run, since it reads the arrays CustomInit fills.
		/// </summary>
		public override void Reset ()
		{
			for (int i = 0; i < this.mColorContainers.Length; i++) {
				this.mColorContainers [i].Color = this.mOriginalInitialColors [i];
			}
		}
		
		protected override bool CustomUpdate (float deltaTime)
		{
			this.mElapsedTime += deltaTime;
			
			if (this.mElapsedTime >= this._time) {
				this.SetColors (1.0f);
				return true;
			} else {
				// Example: _time 0.5 with 0.2 s elapsed gives 0.4, so each alpha is 40% of the way
				// to its end value.
				float completion = this.mElapsedTime / this._time;
				this.SetColors (completion);
				return false;
			}
		}
		
		private void SetColors (float normalizedElapsedTime)
		{
			for (int i = 0; i < this.mColorContainers.Length; i++) {
				this.mColorContainers [i].Color = Color.Lerp (this.mInitialColors [i], this.mFinalColors [i], normalizedElapsedTime);
			}
		}

	}
}
