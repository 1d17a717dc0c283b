/*
 * Fits four box colliders around the view of the orthographic camera on this object, each just
 * past one screen edge. Awake takes the first four BoxColliders as left, right, bottom and top and
 * places them at once. The component also runs in edit mode, and PlaceColliders can be called
 * again to refit after the view changes.
 */
using System;
using UnityEngine;
using peldador.Utils;
using Object = System.Object;

namespace peldador.NewToyWars.Levels
{
	[RequireComponent(typeof(Camera))]
	[ExecuteInEditMode()]
	public class LevelBoundaries : MonoBehaviour 
	{
		private const float OFFSET_TO_GET_OUT_OF_SCREEN = 0.75f;
		private const float OFFSET_FOR_COLLIDER_TO_TOUCH_OUT_OF_SCREEN_COLLIDER = 0.075f;

		private BoxCollider mLeftCollider;
		private BoxCollider mRightCollider;
		private BoxCollider mBottomCollider;
		private BoxCollider mTopCollider;

		private void Awake ()
		{
			// Needs at least four BoxColliders on this object; their component order decides which
			// side each one becomes.
			var boxColliders = GetComponents<BoxCollider> ();
			mLeftCollider = boxColliders[0];
			mRightCollider = boxColliders[1];
			mBottomCollider = boxColliders[2];
			mTopCollider = boxColliders[3];
			PlaceColliders ();
		}

		public void PlaceColliders ()
		{
			var drawingSize = GetComponent<Camera>().GetOrtographicDrawingSize();
			// Half the view width plus 0.825: a view 20 units wide puts the centres of the side
			// colliders at x = ±10.825.
			var xPosition = drawingSize.x / 2 + OFFSET_TO_GET_OUT_OF_SCREEN + OFFSET_FOR_COLLIDER_TO_TOUCH_OUT_OF_SCREEN_COLLIDER;
			var yPosition = drawingSize.y / 2 + OFFSET_TO_GET_OUT_OF_SCREEN + OFFSET_FOR_COLLIDER_TO_TOUCH_OUT_OF_SCREEN_COLLIDER;
			// Centres are in the camera's local space; a z of half the far clip plane, together
			// with a depth equal to the far clip plane, makes each collider span from the camera
			// to the far plane.
			mLeftCollider.center = new Vector3 (-xPosition, 0, GetComponent<Camera>().farClipPlane / 2);
			mRightCollider.center = new Vector3 (xPosition, 0, GetComponent<Camera>().farClipPlane / 2);
			mBottomCollider.center = new Vector3 (0, -yPosition, GetComponent<Camera>().farClipPlane / 2);
			mTopCollider.center = new Vector3 (0, yPosition, GetComponent<Camera>().farClipPlane / 2);

			// Each collider is 1.8 longer than its view side: with a view 20 wide, the bottom and
			// top colliders span x = -10.9 to 10.9, just past the centres of the side colliders.
			mLeftCollider.size = new Vector3 (Constants.LEVEL_BOUNDARY_DIMENSION, drawingSize.y + 1.8f, GetComponent<Camera>().farClipPlane);
			mRightCollider.size = new Vector3 (Constants.LEVEL_BOUNDARY_DIMENSION, drawingSize.y + 1.8f, GetComponent<Camera>().farClipPlane);
			mBottomCollider.size = new Vector3 (drawingSize.x + 1.8f, Constants.LEVEL_BOUNDARY_DIMENSION, GetComponent<Camera>().farClipPlane);
			mTopCollider.size = new Vector3 (drawingSize.x + 1.8f, Constants.LEVEL_BOUNDARY_DIMENSION, GetComponent<Camera>().farClipPlane);
		}
	}
}
