// Stand-in for the Unity engine: AudioClip, a sound asset (no samples are kept).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField]
		private float mLength;

		// Seconds.
		public float length { get { return mLength; } }
	}
}
