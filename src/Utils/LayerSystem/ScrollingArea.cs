using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	/// <summary>
	/// Content that a finger drags. The layer's IInputReceivable hands it the presses whose ray hits
	/// its collider; dragging then moves this transform, on the enabled axes and inside the limits,
	/// so everything placed under it scrolls. After the release it glides on and slows to a stop.
	/// </summary>
	[RequireComponent(typeof (Collider))]
	public class ScrollingArea : MonoBehaviour
	{
		/// <summary>
		/// Screen pixels a press that began on a button must travel before it becomes a scroll, so
		/// an unsteady tap still presses the button.
		/// </summary>
		private const float DRAG_THRESHOLD = 10.0f;
		/// <summary>
		/// Share of the glide speed lost per second.
		/// </summary>
		private const float DECELERATION = 4.0f;
		private const float MIN_SPEED = 0.01f;
		
		[SerializeField]
		private bool _horizontal = true;
		[SerializeField]
		private bool _vertical;
		/// <summary>
		/// Lowest and highest local position the area may take; Initialize fits them to the content.
		/// </summary>
		[SerializeField]
		private Vector2 _minimumPosition;
		[SerializeField]
		private Vector2 _maximumPosition;
		
		private Vector3 mRestingPosition;
		private Vector3 mTouchBeganPosition;
		private Vector3 mLastScreenPosition;
		private Vector3 mVelocity;
		private bool mIsTouching;
		private bool mIsScrolling;
		private bool mButtonPressed;
		
		private void Awake ()
		{
			this.mRestingPosition = this.transform.localPosition;
		}
		
		/// <summary>
		/// Called once the content has been placed under the area. The content is taken to start
		/// at the top left of the view and to run right and down, so the area may move left and up
		/// by as much as the content exceeds the camera's view.
		/// </summary>
		public void Initialize ()
		{
			this.mRestingPosition = this.transform.localPosition;
			
			Vector3 contentSize = this.gameObject.GetSize (true, true);
			Vector3 viewSize = this.gameObject.GetParentCamera (true).GetOrtographicDrawingSize ();
			float exceedingWidth = Mathf.Max (0.0f, contentSize.x - viewSize.x);
			float exceedingHeight = Mathf.Max (0.0f, contentSize.y - viewSize.y);
			
			this._minimumPosition = new Vector2 (this.mRestingPosition.x - exceedingWidth, this.mRestingPosition.y);
			this._maximumPosition = new Vector2 (this.mRestingPosition.x, this.mRestingPosition.y + exceedingHeight);
		}
		
		/// <summary>
		/// Moves the area at once so that the given point of the content (in the area's local
		/// space) lands where the area's origin rests, as far as the limits allow.
		/// </summary>
		public void ScrollTo (Vector3 localPosition)
		{
			this.StopScroll ();
			this.SetLocalPosition (this.mRestingPosition - localPosition);
		}
		
		/// <summary>
		/// Ends the glide and the current drag; the press still held moves nothing until the next
		/// one begins.
		/// </summary>
		public void StopScroll ()
		{
			this.mIsTouching = false;
			this.mIsScrolling = false;
			this.mVelocity = Vector3.zero;
		}
		
		/// <summary>
		/// hitPoint is where the ray met the area's collider; buttonPressed tells whether the same
		/// press also went down on a button.
		/// </summary>
		public void OnTouchBegan (Vector3 screenPosition, Vector3 hitPoint, bool buttonPressed)
		{
			this.StopScroll ();
			this.mIsTouching = true;
			this.mButtonPressed = buttonPressed;
			this.mTouchBeganPosition = screenPosition;
			this.mLastScreenPosition = screenPosition;
		}
		
		/// <summary>
		/// True while the press scrolls the area; the receivable then lets go of the button under
		/// the finger.
		/// </summary>
		public bool OnTouchMoved (Vector3 screenPosition)
		{
			if (!this.mIsTouching) {
				return false;
			}
			
			if (!this.mIsScrolling) {
				float threshold = this.mButtonPressed ? DRAG_THRESHOLD : 0.0f;
				
				if ((screenPosition - this.mTouchBeganPosition).magnitude < threshold) {
					return false;
				}
				
				this.mIsScrolling = true;
			}
			
			// The distance is taken from the last scrolled position, so the content catches up
			// with the finger once the threshold is passed.
			Camera camera = this.gameObject.GetParentCamera (true);
			Vector3 delta = camera.ScreenToWorldPoint (screenPosition) - camera.ScreenToWorldPoint (this.mLastScreenPosition);
			
			this.MoveBy (delta);
			this.mLastScreenPosition = screenPosition;
			
			if (Time.deltaTime > 0.0f) {
				this.mVelocity = delta / Time.deltaTime;
			}
			
			return true;
		}
		
		/// <summary>
		/// A press that never scrolled leaves no glide behind.
		/// </summary>
		public void OnTouchEnded (Vector3 screenPosition)
		{
			if (!this.mIsScrolling) {
				this.mVelocity = Vector3.zero;
			}
			
			this.mIsTouching = false;
			this.mIsScrolling = false;
		}
		
		private void Update ()
		{
			if (this.mIsTouching || this.mVelocity == Vector3.zero) {
				return;
			}
			
			this.MoveBy (this.mVelocity * Time.deltaTime);
			this.mVelocity *= Mathf.Max (0.0f, 1.0f - DECELERATION * Time.deltaTime);
			
			if (this.mVelocity.magnitude < MIN_SPEED) {
				this.mVelocity = Vector3.zero;
			}
		}
		
		/// <summary>
		/// The world distance is applied as a local one: the layers and their areas are not scaled.
		/// </summary>
		private void MoveBy (Vector3 delta)
		{
			this.SetLocalPosition (this.transform.localPosition + delta);
		}
		
		/// <summary>
		/// Only the enabled axes change, each clamped to its limits; z is kept.
		/// </summary>
		private void SetLocalPosition (Vector3 position)
		{
			Vector3 current = this.transform.localPosition;
			float x = this._horizontal ? Mathf.Clamp (position.x, this._minimumPosition.x, this._maximumPosition.x) : current.x;
			float y = this._vertical ? Mathf.Clamp (position.y, this._minimumPosition.y, this._maximumPosition.y) : current.y;
			
			this.transform.localPosition = new Vector3 (x, y, current.z);
		}
	}
}
