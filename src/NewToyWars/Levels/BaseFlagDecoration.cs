/*
 * Base for components that react to a level flag. Awake takes the LevelShortcut required on the
 * same GameObject and subscribes six abstract handlers to its events, and OnDestroy removes the
 * same six. Subclasses therefore only implement the reactions.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Levels {
	/// <summary>
	/// RequireComponent makes sure a LevelShortcut exists, so GetComponent in Awake finds one.
	/// </summary>
	[DisallowMultipleComponent()]
	[RequireComponent(typeof(LevelShortcut))]
	public abstract class BaseFlagDecoration : MonoBehaviour {
		private LevelShortcut _mLevelShortcut;

		protected LevelShortcut LevelShortcut {
			get {
				return _mLevelShortcut;
			}
		}

		/// <summary>
		/// Subclasses that override Awake must call base.Awake, or no handlers are attached.
		/// </summary>
		protected virtual void Awake() {
			_mLevelShortcut = GetComponent<LevelShortcut>();
			_mLevelShortcut.OnLoaded += OnLoaded;
			_mLevelShortcut.OnReady += OnReady;
			_mLevelShortcut.OnPreparedToPlayAnimation += OnPreparedToPlayAnimation;
			_mLevelShortcut.OnPlayFlagAnimation += OnPlayFlagAnimation;
			_mLevelShortcut.OnAnimationEnded += OnAnimationEnded;
			_mLevelShortcut.OnAnimationEventTriggered += OnAnimationEventTriggered;
		}

		protected abstract void OnLoaded (LevelShortcut levelShortcut);
		protected abstract void OnAnimationEnded(LevelShortcut levelShortcut, tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip);
		protected abstract void OnPlayFlagAnimation (LevelShortcut levelShortcut, FlagAnimationType flagAnimation, NumberOfStars? numberOfStars);
		protected abstract void OnPreparedToPlayAnimation (LevelShortcut levelShortcut, FlagAnimationType? previousAnimationType, FlagAnimationType firstAnimation);
		protected abstract void OnReady (LevelShortcut levelShortcut);
		protected abstract void OnAnimationEventTriggered (LevelShortcut levelShortcut, string stringInfo, float floatInfo, int intInfo, int frameIndex);

		/// <summary>
		/// Mirrors the subscriptions made in Awake one for one, so a handler added there must also
		/// be removed here. This stops LevelShortcut from calling into a destroyed component.
		/// </summary>
		void OnDestroy()
		{
			_mLevelShortcut.OnLoaded -= OnLoaded;
			_mLevelShortcut.OnReady -= OnReady;
			_mLevelShortcut.OnPreparedToPlayAnimation -= OnPreparedToPlayAnimation;
			_mLevelShortcut.OnPlayFlagAnimation -= OnPlayFlagAnimation;
			_mLevelShortcut.OnAnimationEnded -= OnAnimationEnded;
			_mLevelShortcut.OnAnimationEventTriggered -= OnAnimationEventTriggered;
		}
	}
}
