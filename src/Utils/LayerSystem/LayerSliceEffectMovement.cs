/*
 * Slides a slice between its resting position and a point one camera width or height away, in the
 * direction of MovementType. Entering moves from offscreen to rest, optionally overshooting past
 * rest before settling back (Firula); leaving swaps the endpoints and never overshoots. CustomInit
 * computes the endpoints from the parent camera and OriginalPosition, and CustomUpdate advances
 * time and lerps the position.
 */
using UnityEngine;
using peldador.Utils.LayerSystem;

namespace peldador.Utils.LayerSystem
{
	public class LayerSliceEffectMovement : LayerSliceEffect
	{
		/// <summary>
		/// Positions are applied every SKIP_FRAME_COUNT + 1 frames; with 0, every frame applies
		/// one.
		/// </summary>
		private const int SKIP_FRAME_COUNT = 0;
		
		public enum MovementTypes
		{
			ToRight,
			ToLeft,
			ToUp,
			ToDown
		}

		[SerializeField]
		private float _timeToExecute = 0.75f;
		
		[SerializeField]
		private float _sharePositionModifier = 0.05f;
		
		[SerializeField]
		private float _shakeTimeModifier = 0.15f;

		public bool Firula;
		public MovementTypes MovementType;

		private float mShakeTime;
		private bool mOriginalFirulaValue;
		private float mElapsedTime;
		private float mWidth;
		private float mHeight;
		private float mTargetTime;
		private Vector3 mInitialPosition;
		private Vector3 mFinalPosition;
		private Vector3 mFirulaPosition;
		private Vector3 mWidthIncVector;
		private Vector3 mHeightIncVector;
		private int mSkippedFrames;
	
		protected override void CustomInit (bool removing)
		{
			this.mOriginalFirulaValue = this.Firula;

			// The slice must be a direct child of a camera; the x and y of the size returned for
			// it become the slide distances.
			Camera camera = this.transform.parent.GetComponent<Camera> ();
			Vector3 camDimensions = camera.GetOrtographicDrawingSize (); 
			
			this.mWidth = camDimensions.x;
			this.mWidthIncVector = new Vector3 (1.0f, 0.0f, 0.0f) * this.mWidth;
			this.mHeight = camDimensions.y;
			this.mHeightIncVector = new Vector3 (0.0f, 1.0f, 0.0f) * this.mHeight;
			// Example: defaults give 0.75 * 0.15 = 0.1125 s for the leg back from the overshoot
			// point.
			this.mShakeTime = this._timeToExecute * this._shakeTimeModifier;
			
			this.Firula = this.mOriginalFirulaValue;
			this.mElapsedTime = 0.0f;
			this.mTargetTime = this._timeToExecute;
			this.mFinalPosition = this.OriginalPosition;
			
			switch (this.MovementType) {
				// Example: ToLeft with width 10 starts 10 units right of rest, and the overshoot
				// point lies 10 * 0.05 = 0.5 units left of rest.
				case MovementTypes.ToLeft:
					this.mInitialPosition = this.OriginalPosition + this.mWidthIncVector;
					float firulSize = Mathf.Abs (this.mFinalPosition.x - this.mInitialPosition.x) * this._sharePositionModifier;
					this.mFirulaPosition = new Vector3 (this.mFinalPosition.x - firulSize, this.mFinalPosition.y, this.mFinalPosition.z);
					break;
				case MovementTypes.ToRight:
					this.mInitialPosition = this.OriginalPosition - this.mWidthIncVector;
					firulSize = Mathf.Abs (this.mFinalPosition.x - this.mInitialPosition.x) * this._sharePositionModifier;
					this.mFirulaPosition = new Vector3 (this.mFinalPosition.x + firulSize, this.mFinalPosition.y, this.mFinalPosition.z);
					break;
				case MovementTypes.ToUp:
					this.mInitialPosition = this.OriginalPosition - this.mHeightIncVector;
					firulSize = Mathf.Abs (this.mFinalPosition.y - this.mInitialPosition.y) * this._sharePositionModifier;
					this.mFirulaPosition = new Vector3 (this.mFinalPosition.x, this.mFinalPosition.y + firulSize, this.mFinalPosition.z);
					break;
				case MovementTypes.ToDown:
					this.mInitialPosition = this.OriginalPosition + this.mHeightIncVector;
					firulSize = Mathf.Abs (this.mFinalPosition.y - this.mInitialPosition.y) * this._sharePositionModifier;
					this.mFirulaPosition = new Vector3 (this.mFinalPosition.x, this.mFinalPosition.y - firulSize, this.mFinalPosition.z);
					break;
			}
			
			// Removing starts at rest and ends offscreen, with no overshoot leg.
			if (removing) {
				Vector3 temp = this.mInitialPosition;
				this.mInitialPosition = this.mFinalPosition;
				this.mFinalPosition = temp;
				
				this.Firula = false;
			}
			
			this.SetPosition (0.0f);
		}
		
		public override void Reset ()
		{
			this.transform.position = this.OriginalPosition;
		}
		
		protected override bool CustomUpdate (float deltaTime)
		{
			this.mElapsedTime += deltaTime;

			if (this.mElapsedTime >= this.mTargetTime) {
				// The overshoot leg is done; the next leg runs from the overshoot point to rest
				// over mShakeTime, and no position is set on this frame.
				if (this.Firula) {
					this.Firula = false;
					this.mElapsedTime = 0.0f;
					this.mTargetTime = this.mShakeTime;
					this.mInitialPosition = this.mFirulaPosition;
					return false;
				}
				else {
					this.SetPosition (1.0f);
					return true;
				}
			} else {
				float completion = mElapsedTime / this.mTargetTime;
				if (this.mSkippedFrames < SKIP_FRAME_COUNT) {
					this.mSkippedFrames++;
				} else {
					this.SetPosition (completion);
					this.mSkippedFrames = 0;
				}
				return false;
			}
		}

		private void SetPosition (float normalizedElapsedTime)
		{
			// While Firula is set, the lerp aims at the overshoot point instead of rest.
			if (this.Firula) {
				this.transform.position = Vector3.Lerp (this.mInitialPosition, this.mFirulaPosition, normalizedElapsedTime);
			} else {
				this.transform.position = Vector3.Lerp (this.mInitialPosition, this.mFinalPosition, normalizedElapsedTime);
			}
		}
	}
}
