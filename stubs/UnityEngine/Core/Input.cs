// Stand-in for the Unity engine: Input, the pointer, buttons and keys, set by the host or a test between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private const int MouseButtons = 3;
		private static readonly Queue<bool>[] sButtonChanges = { new Queue<bool>(), new Queue<bool>(), new Queue<bool>() };
		private static readonly bool[] sButtonHeld = new bool[MouseButtons];
		private static readonly bool[] sButtonDown = new bool[MouseButtons];
		private static readonly bool[] sButtonUp = new bool[MouseButtons];
		private static readonly Dictionary<KeyCode, Queue<bool>> sKeyChanges = new Dictionary<KeyCode, Queue<bool>>();
		private static readonly HashSet<KeyCode> sKeysHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

		// In pixels from the bottom left of the screen.
		public static Vector3 mousePosition { get; set; }

		// Presses (true) or releases (false) a mouse button (0 left, 1 right, 2 middle). Each change is seen in one
		// later frame of its own, in order: GetMouseButtonDown or GetMouseButtonUp is true in that frame only.
		public static void SetMouseButton(int button, bool down) {
			sButtonChanges[button].Enqueue(down);
		}

		public static bool GetMouseButton(int button) {
			return sButtonHeld[button];
		}

		public static bool GetMouseButtonDown(int button) {
			return sButtonDown[button];
		}

		public static bool GetMouseButtonUp(int button) {
			return sButtonUp[button];
		}

		// Presses or releases a key, seen in the next frames as SetMouseButton's changes are.
		public static void SetKey(KeyCode key, bool down) {
			Queue<bool> changes;
			if (!sKeyChanges.TryGetValue(key, out changes)) {
				changes = new Queue<bool>();
				sKeyChanges[key] = changes;
			}
			changes.Enqueue(down);
		}

		public static bool GetKeyDown(KeyCode key) {
			return sKeysDown.Contains(key);
		}

		// Takes, for each button and key, the first change still waiting.
		internal static void BeginFrame() {
			for (int button = 0; button < MouseButtons; button++) {
				sButtonDown[button] = false;
				sButtonUp[button] = false;
				if (sButtonChanges[button].Count > 0) {
					bool down = sButtonChanges[button].Dequeue();
					sButtonDown[button] = down && !sButtonHeld[button];
					sButtonUp[button] = !down && sButtonHeld[button];
					sButtonHeld[button] = down;
				}
			}
			sKeysDown.Clear();
			foreach (KeyValuePair<KeyCode, Queue<bool>> entry in sKeyChanges) {
				if (entry.Value.Count > 0) {
					bool down = entry.Value.Dequeue();
					bool held = sKeysHeld.Contains(entry.Key);
					if (down && !held) {
						sKeysDown.Add(entry.Key);
						sKeysHeld.Add(entry.Key);
					} else if (!down && held) {
						sKeysHeld.Remove(entry.Key);
					}
				}
			}
		}

		internal static void Reset() {
			mousePosition = Vector3.zero;
			for (int button = 0; button < MouseButtons; button++) {
				sButtonChanges[button].Clear();
				sButtonHeld[button] = false;
				sButtonDown[button] = false;
				sButtonUp[button] = false;
			}
			sKeyChanges.Clear();
			sKeysHeld.Clear();
			sKeysDown.Clear();
		}
	}

	// One finger on a touch screen.
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	// The keys the game reads.
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
