using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Map;
using peldador.NotificationServices;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Map
{
	/// <summary>
	/// A mine on the map, drawn by the tk2dSpriteAnimator beside it with the MineAnimations clips.
	/// The CurrencyGenerator beside it makes its diamonds: a touch on the mine while they are ready
	/// collects them, and the balloon over it shows the diamonds while they are ready and the time
	/// left otherwise. A mine not yet visible is undiscovered, without balloon or touch; its unlock
	/// animation shows it and has the King announce it (MineUnlockView), the next animations
	/// waiting until that view closes.
	/// </summary>
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	public class Mine : MapElementShortcut
	{
		private const float TIME_TO_ARRIVE = 0.8f;

		[SerializeField]
		private MineBalloon _mineBalloon;

		private tk2dSpriteAnimator mAnimator;
		private CurrencyGenerator mCurrencyGenerator;
		private Action mDropHangUpAction;

		private void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();
			mAnimator.AnimationCompleted = OnAnimationCompleted;
			mCurrencyGenerator = GetComponent<CurrencyGenerator>();
			mCurrencyGenerator.OnCurrencyProductionStateChanged += currencyGenerator => UpdateState();
			mCurrencyGenerator.OnCurrencyProductionScheduled += ScheduleNotification;
		}

		/// <summary>
		/// When the player allows notifications, one tells them when the restarted timer ends.
		/// </summary>
		private void ScheduleNotification(CurrencyGenerator currencyGenerator)
		{
			if (SaveManagerAdditions.IsNotificationAllowed())
			{
				NotificationsCentral.ScheduleLocalNotification(new LocalNotificationPayload
				{
					alertTitle = LocalizationManager.GetText("KING", LocalizationReferences.Keys.MINE_LOCAL_NOTIFICATION_ANDROID),
					alertBody = LocalizationManager.GetText("KING", UnityEngine.Random.Range(0, 2) == 0 ? LocalizationReferences.Keys.MINE_LOCAL_NOTIFICATION_1 : LocalizationReferences.Keys.MINE_LOCAL_NOTIFICATION_2),
					fireDate = currencyGenerator.UnlockedDate.Value,
					iconPath = GameConstants.MINE_LOCAL_NOTIFICATION_ICON,
					largeIconPath = GameConstants.MINE_LOCAL_NOTIFICATION_LARGE_ICON
				});
			}
		}

		/// <summary>
		/// The timer counts down each frame until the diamonds are ready.
		/// </summary>
		private void Update()
		{
			float? remainingSeconds = mCurrencyGenerator.RemainingSecondsToOpen;
			if (_mineBalloon.gameObject.activeSelf && remainingSeconds.HasValue)
			{
				_mineBalloon.SetTime(TimeSpan.FromSeconds(remainingSeconds.Value));
			}
		}

		private void UpdateState()
		{
			if (mCurrencyGenerator.CanProduceCurrency)
			{
				mAnimator.Play(MineAnimations.DiamondAvailable.ToString());
				_mineBalloon.SetDiamondsMode();
			}
			else
			{
				mAnimator.Play(MineAnimations.Idle.ToString());
				_mineBalloon.SetTimerMode(TimeSpan.FromSeconds(mCurrencyGenerator.RemainingSecondsToOpen ?? 0f));
			}
		}

		/// <summary>
		/// Only a discovered mine produces, so its generator starts counting once it is visible.
		/// </summary>
		protected override void OnVisibilityChanged(bool isVisible)
		{
			_mineBalloon.gameObject.SetActive(isVisible);
			if (isVisible)
			{
				mCurrencyGenerator.Load();
			}
		}

		protected override void OnSetStaticSprite(bool isVisible)
		{
			if (isVisible)
			{
				UpdateState();
			}
			else
			{
				mAnimator.Play(MineAnimations.Undiscovered.ToString());
			}
		}

		public override void PrepareForPlayingMapElementAnimation(string firstAnimation)
		{
			_mineBalloon.gameObject.SetActive(false);
			mAnimator.Play(MineAnimations.Undiscovered.ToString());
		}

		/// <summary>
		/// Always returns true: the next animation waits for the King's announcement to close.
		/// </summary>
		public override bool PlayMapElementAnimation(string animationType, Action dropHangUpAction, int remainingNumberOfActions)
		{
			Map.FocusWithVelocity(transform.position, TIME_TO_ARRIVE, null);
			mDropHangUpAction = dropHangUpAction;
			mAnimator.Play(MineAnimations.Showing.ToString());
			return true;
		}

		public override float GetMapElementPlayTime(string animation)
		{
			return mAnimator.GetClipByName(MineAnimations.Showing.ToString()).GetTotalTime();
		}

		private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			if (clip.name.Equals(MineAnimations.Showing.ToString()))
			{
				_mineBalloon.gameObject.SetActive(true);
				UpdateState();

				GameObject mineUnlockView = ViewLoader.Instance.LoadView(ViewsNames.MineUnlockView);
				LayerManager.Instance.AddLayerOnTop(mineUnlockView, true, new MineUnlockDatapack(Mathf.RoundToInt(mCurrencyGenerator.AmountToGenerate), mCurrencyGenerator.MinutesToGenerate, Identification, mDropHangUpAction), false, false);
			}
		}

		/// <summary>
		/// Collects the diamonds when they are ready; a touch while the timer runs does nothing.
		/// </summary>
		public override void OnClick()
		{
			if (mCurrencyGenerator.CanProduceCurrency)
			{
				float amountToGenerate = mCurrencyGenerator.AmountToGenerate;
				// The diamonds were ready one generation time after the last collection.
				DateTime readyDate = new DateTime(SaveManager.GetLastTimeUsedCurrencyGenerator(Identification)).AddMinutes(mCurrencyGenerator.MinutesToGenerate);
				int hoursSinceItHasBeenReady = (int)(DateTime.Now - readyDate).TotalHours;

				mCurrencyGenerator.ProduceCurrency();

				ValuesAccountant.IncrementTotalMinesEverTouched(1);
				ValuesAccountant.IncrementTotalDiamondsEarnedFromMines(amountToGenerate);
				SoundController.PlayDiamondEffect();
				AnalyticsController.LogEventWithParameters(new CollectedDiamondsOnMine(Identification, hoursSinceItHasBeenReady));
			}
		}
	}
}
