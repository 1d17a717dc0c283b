// Stand-in for the Unity engine: Screen, the size of the player's screen in pixels, settable by the host or a test.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1136;

		public static int height { get; set; } = 640;

		internal static void Reset() {
			width = 1136;
			height = 640;
		}
	}
}
