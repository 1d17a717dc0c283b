using UnityEngine;
using peldador;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Finance;
using peldador.Utils;

namespace peldador.MedievalToyWars.Effects {
	/// <summary>
	/// Flies a reward from an object of the level to a currency counter of the HUD as a stream of
	/// diamonds, each one counting its share into the counter when it arrives.
	/// </summary>
	public class CurrencyRewardEffect {

		#region Events

		public delegate void CurrencyRewardEffectHandler(CurrencyRewardEffect currencyRewardEffect);

		/// <summary>
		/// Raised once the last diamond has arrived; never after Cancel.
		/// </summary>
		public event CurrencyRewardEffectHandler OnFinish;

		#endregion

		#region Fields

		private GameObject mSource;

		private string mCurrencyAlias;

		private float mQuantity;

		private CurrencyCounter mCurrencyCounter;

		private float mCounterValue;

		private float mQuantityAfterReward;

		private int mArrivedDiamonds;

		private bool mIsCancelled;

		#endregion

		#region Constructors

		public CurrencyRewardEffect(GameObject source, string currencyAlias, float quantity, CurrencyCounter currencyCounter) {
			mSource = source;
			mCurrencyAlias = currencyAlias;
			mQuantity = quantity;
			mCurrencyCounter = currencyCounter;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called before the reward is added: the counter stops following the currency and keeps
		/// showing the value before the reward.
		/// </summary>
		public void Prepare() {
			mCurrencyCounter.UpdateAutomatically = false;
			mCounterValue = CurrencyManager.Instance.GetCurrency(mCurrencyAlias).GetValue();
		}

		/// <summary>
		/// Called after the reward is added: the diamonds leave the source one by one.
		/// </summary>
		public void Run() {
			mQuantityAfterReward = CurrencyManager.Instance.GetCurrency(mCurrencyAlias).GetValue();
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, SpawnDiamond, GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN, GameConstants.MINE_DIAMOND_HUD_PARTICLE_SPAWN_INTERVAL);
		}

		/// <summary>
		/// Stops spawning, ignores the diamonds still flying and gives the counter back to the
		/// currency.
		/// </summary>
		public void Cancel() {
			mIsCancelled = true;
			GameTimeScheduler.RemoveAll(SpawnDiamond);
			mCurrencyCounter.UpdateAutomatically = true;
			mCurrencyCounter.UpdateValue(false);
		}

		private void SpawnDiamond() {
			// The source is seen through its layer's camera and the counter through the HUD's, so
			// the diamond starts on the HUD where the source shows on screen.
			Camera sourceCamera = mSource.GetParentCamera(true);
			Camera counterCamera = mCurrencyCounter.gameObject.GetParentCamera(true);
			Vector3 position = counterCamera.ScreenToWorldPoint(sourceCamera.WorldToScreenPoint(mSource.transform.position));

			DiamondEffect diamond = PoolManager.Instance.PopWithoutPoolElement<DiamondEffect>();
			diamond.transform.position = new Vector3(position.x, position.y, GameConstants.DIAMOND_HUD_PARTICLE_Z_POSITION);
			diamond.MoveTo(mCurrencyCounter.CurrencyIconPosition, GameConstants.DIAMOND_HUD_PARTICLE_MOVE_TIME, OnDiamondArrived);
		}

		private void OnDiamondArrived(DiamondEffect diamond) {
			if (mIsCancelled) {
				return;
			}

			// The clamp keeps the float shares from passing the real total.
			mCounterValue = Mathf.Min(mCounterValue + mQuantity / GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN, mQuantityAfterReward);
			mCurrencyCounter.SetCounterValueAnimated(mCounterValue, GameConstants.TIME_TO_UPDATE_DIAMOND_COUNTER, null);
			mCurrencyCounter.PlayIconScaleAnimation();

			++mArrivedDiamonds;
			if (mArrivedDiamonds == GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN) {
				mCurrencyCounter.UpdateAutomatically = true;
				if (OnFinish != null) {
					OnFinish(this);
				}
			}
		}

		#endregion

	}

}
