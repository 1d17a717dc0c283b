/*
 * Shows a chapter-specific coin and plays its shine clip when a timer expires. StartAnimating runs
 * from Start, and again whenever ChapterId changes after that. It looks up the chapter's clip,
 * shows the clip's first frame at once and schedules ShineCoin. Pending ShineCoin calls are
 * removed on restart, on disable and on destroy, so at most one stays queued from this coin.
 */
using System.Linq;
using UnityEngine;

using peldador.Utils;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars.Levels.Identification;
using peldador.tk2d;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	[DisallowMultipleComponent]
	public class ShinningCoin : MonoBehaviour
	{
		tk2dSpriteAnimator mAnimator;
		tk2dSpriteAnimationClip mClipToPlay;
		bool mAlreadyStarted;

		[SerializeField]
		ChapterIdentification _chapterId;
		[SerializeField]
		bool _randomize;



		public ChapterIdentification ChapterId
		{
			get
			{
				return _chapterId;
			}
			set
			{
				_chapterId = value;

				// Before Start has run, only the field is stored, and Start picks it up.
				if (mAlreadyStarted)
				{
					StartAnimating();
				}
			}
		}

		void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();
		}

		void Start()
		{
			StartAnimating();
		}

		void StartAnimating()
		{
			mAlreadyStarted = true;

			// Without this, a chapter change would leave the old shine queued alongside the new
			// one.
			GameTimeScheduler.RemoveAll(ShineCoin);

			// The clip name depends on _chapterId, so the animator must contain a clip for every
			// chapter assigned.
			mClipToPlay = mAnimator.GetClipByName(ChapterDataRetriever.GetCoinShinningAnimationName(_chapterId));

			//Show the first frame of the clip right away
			tk2dSpriteAnimationFrame frame = mClipToPlay.frames.First();
			mAnimator.Sprite.SetSprite(frame.spriteCollection, frame.spriteId);


			//Leave no possible chance that they will shine syncronized, ever
			float scheduleTime = 5.0f;
			if (_randomize)
			{
				// With _randomize on, the delay falls between 5 and 6 seconds, for example 5.37.
				// Without it, the delay is exactly 5 seconds.
				scheduleTime += Random.Range(0.0f, 1.0f);
			}
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, ShineCoin, scheduleTime);
		}
		void ShineCoin()
		{
			mAnimator.Play(mClipToPlay);
		}

		void OnDisable()
		{
			GameTimeScheduler.RemoveAll(ShineCoin);
		}
		void OnDestroy()
		{
			GameTimeScheduler.RemoveAll(ShineCoin);
		}
	}
}
