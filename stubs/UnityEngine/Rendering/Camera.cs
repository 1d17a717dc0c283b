// Stand-in for the Unity engine: Camera, a view's settings and its conversions between screen and world points.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Stand-in choice: cameras start orthographic, as a 2D game's are.
		public bool orthographic { get; set; } = true;

		// Half the view's height in world units.
		public float orthographicSize { get; set; } = 5f;

		// Vertical, in degrees, for a perspective camera.
		public float fieldOfView { get; set; } = 60f;

		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		// The part of the screen drawn into, in 0..1 of the screen's width and height.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// Width over height of the part of the screen drawn into.
		public float aspect {
			get {
				Rect area = pixelRect;
				return area.height > 0f ? area.width / area.height : 1f;
			}
		}

		public Rect pixelRect {
			get {
				Rect viewport = rect;
				return new Rect(viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height);
			}
		}

		// The first enabled camera on an active GameObject tagged "MainCamera", else the first enabled one.
		public static Camera main {
			get {
				Camera firstEnabled = null;
				foreach (Camera camera in Object.FindObjectsOfType<Camera>()) {
					if (camera == null || !camera.enabled || !camera.gameObject.activeInHierarchy) {
						continue;
					}
					if (camera.gameObject.tag == "MainCamera") {
						return camera;
					}
					if (firstEnabled == null) {
						firstEnabled = camera;
					}
				}
				return firstEnabled;
			}
		}

		// Screen x and y are pixels from the bottom-left corner; z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector2 fromCentre = ScreenToHalfExtents(position);
			Vector2 half = HalfExtentsAt(position.z);
			Vector3 local = new Vector3(fromCentre.x * half.x, fromCentre.y * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtentsAt(local.z);
			Rect area = pixelRect;
			float x = half.x != 0f ? local.x / half.x : 0f;
			float y = half.y != 0f ? local.y / half.y : 0f;
			return new Vector3(area.x + (x + 1f) * area.width / 2f, area.y + (y + 1f) * area.height / 2f, local.z);
		}

		// From the camera's plane through the screen point, along the view.
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 forward = transform.rotation * Vector3.forward;
			if (orthographic) {
				Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
				return new Ray(start, forward);
			}
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}

		// The screen point as -1..1 from the centre of the drawn area to its edges.
		private Vector2 ScreenToHalfExtents(Vector3 position) {
			Rect area = pixelRect;
			float x = area.width > 0f ? (position.x - area.x) / area.width * 2f - 1f : 0f;
			float y = area.height > 0f ? (position.y - area.y) / area.height * 2f - 1f : 0f;
			return new Vector2(x, y);
		}

		// Half the width and height of the view, in world units, at a distance in front of the camera.
		private Vector2 HalfExtentsAt(float distance) {
			float halfHeight = orthographic
				? orthographicSize
				: distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector2(halfHeight * aspect, halfHeight);
		}
	}
}
