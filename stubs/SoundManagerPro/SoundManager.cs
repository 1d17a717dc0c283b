// Stand-in for SoundManagerPro's SoundManager: one persistent manager that keeps the current song, the music volume,
// the crossfade time, the mute state and the names of the sound effects played. Playing is recorded, not heard: a song
// lasts its clip's length (real time), then its end callback runs; a capped effect does not start again while it plays.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public delegate void SongCallBack();

	// Raised by Init once a new manager is set up.
	public static event Action OnInitialized;

	private static SoundManager sInstance;
	private static readonly Dictionary<string, AudioClip> sMadeClips = new Dictionary<string, AudioClip>();

	private readonly List<string> mPlayedSFX = new List<string>();
	private readonly Dictionary<string, float> mCappedEnds = new Dictionary<string, float>();
	private bool mInitialized;
	private AudioClip mCurrentSong;
	private bool mSongLoops;
	private float mSongTime;
	private SongCallBack mSongEnded;
	private float mVolumeMusic = 1f;
	private float mCrossDuration;
	private bool mMuted;

	// The manager, made on first use on its own GameObject that survives level loads.
	public static SoundManager Instance {
		get {
			if (!sInstance) {
				GameObject gameObject = new GameObject("SoundManager");
				DontDestroyOnLoad(gameObject);
				gameObject.AddComponent<SoundManager>();
			}
			return sInstance;
		}
	}

	// Names of the sound effects played, in order (capped ones included).
	public static IReadOnlyList<string> PlayedSFX { get { return Instance.mPlayedSFX; } }
	public static float CrossDuration { get { return Instance.mCrossDuration; } }

	private void Awake() {
		if (sInstance && sInstance != this) {
			Destroy(this);
			return;
		}
		sInstance = this;
		Init();
	}

	// Sets the manager up once and raises OnInitialized; later calls do nothing.
	public void Init() {
		if (mInitialized) {
			return;
		}
		mInitialized = true;
		if (OnInitialized != null) {
			OnInitialized();
		}
	}

	private void Update() {
		if (mCurrentSong is null || mSongLoops) {
			return;
		}
		mSongTime += Time.unscaledDeltaTime;
		if (mSongTime >= mCurrentSong.length) {
			SongCallBack ended = mSongEnded;
			mCurrentSong = null;
			mSongEnded = null;
			if (ended != null) {
				ended();
			}
		}
	}

	public static AudioClip GetCurrentSong() {
		return Instance.mCurrentSong;
	}

	// Starts the song (a crossfade of CrossDuration in the real plug-in); runOnEndFunction runs when a song that does
	// not loop has played its length.
	public static void Play(AudioClip song, bool loop, SongCallBack runOnEndFunction = null) {
		SoundManager manager = Instance;
		manager.mCurrentSong = song;
		manager.mSongLoops = loop;
		manager.mSongTime = 0f;
		manager.mSongEnded = song is null ? null : runOnEndFunction;
	}

	// Starts the song at once, without a crossfade.
	public static void PlayImmediately(AudioClip song, bool loop) {
		Play(song, loop);
	}

	// The clip registered or shipped in Resources under the name, else a named clip (the same one for each name).
	public static AudioClip Load(string clipName) {
		if (string.IsNullOrEmpty(clipName)) {
			return null;
		}
		AudioClip clip = Resources.Load<AudioClip>(clipName);
		if (!(clip is null)) {
			return clip;
		}
		if (!sMadeClips.TryGetValue(clipName, out clip) || !clip) {
			clip = new AudioClip();
			clip.name = clipName;
			sMadeClips[clipName] = clip;
		}
		return clip;
	}

	// A clip picked at random from the group's folder in Resources; with none there, the clip of that name.
	public static AudioClip LoadFromGroup(string groupName) {
		if (string.IsNullOrEmpty(groupName)) {
			return null;
		}
		AudioClip[] group = Resources.LoadAll<AudioClip>(groupName);
		return group.Length > 0 ? group[UnityEngine.Random.Range(0, group.Length)] : Load(groupName);
	}

	public static void PlaySFX(string clipName) {
		PlaySFX(Load(clipName));
	}

	public static void PlaySFX(AudioClip clip) {
		if (!(clip is null)) {
			Instance.mPlayedSFX.Add(clip.name);
		}
	}

	// Volume and pitch at float.MaxValue mean the defaults; ducking is not applied.
	public static void PlaySFX(string clipName, bool looping, float delay, float volume, float pitch, Vector3 location,
		SongCallBack runOnEndFunction, SoundDuckingSetting duckingSetting, float duckVolume, float duckPitch) {
		PlaySFX(clipName);
	}

	// Played only if no effect under the same cappedID is still playing.
	public static void PlayCappedSFX(AudioClip clip, string cappedID) {
		if (clip is null) {
			return;
		}
		SoundManager manager = Instance;
		string id = cappedID ?? clip.name;
		float end;
		if (manager.mCappedEnds.TryGetValue(id, out end) && Time.unscaledTime < end) {
			return;
		}
		manager.mCappedEnds[id] = Time.unscaledTime + clip.length;
		manager.mPlayedSFX.Add(clip.name);
	}

	public static float GetVolumeMusic() {
		return Instance.mVolumeMusic;
	}

	public static void SetVolumeMusic(float volume) {
		Instance.mVolumeMusic = Mathf.Clamp01(volume);
	}

	public static void SetCrossDuration(float duration) {
		Instance.mCrossDuration = Mathf.Max(0f, duration);
	}

	// The manager picks no songs by level here, so a level load never changes the song whatever this says.
	public static void SetIgnoreLevelLoad(bool ignore) {
	}

	public static void Mute(bool muted) {
		Instance.mMuted = muted;
	}

	public static bool IsMuted() {
		return Instance.mMuted;
	}
}
