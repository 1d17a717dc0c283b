using UnityEngine;

namespace antilunchbox {

	/**
	 * Possible types of playback of the AudioSource.
	 */
	public enum ClipType {
		/// <summary>
		/// The numbers are explicit and fixed, so the member order can change without changing any
		/// value.
		/// </summary>
		AudioClip			= 0,
		ClipFromSoundManager= 1,
		ClipFromGroup		= 2
	}
}
