/*
 * Plays a reward popup that counts diamonds from a reward panel into an on-screen diamond counter.
 * OnDataPackReceived reads the reward amount and the diamond total that already includes it, rolls
 * the counter back by the reward, and splits the reward into equal per-diamond increments.
 * Pressing the collect button schedules SpawnDiamond repeatedly. Each spawn lowers the displayed
 * remaining amount and flies a pooled diamond to the counter, and its arrival adds one increment.
 * When the counter animation ends, removal of the layer is scheduled. The layer callbacks pair a
 * volume lock with its release and raise OnClose on removal.
 */
using System;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(3)]
    public class DiamondRewardView : IInputReceivable
    {
        [SerializeField] private OuterAura _outerAura;
        [SerializeField] private CurrencyCounter _diamondCounter;
        [SerializeField] private tk2dTextMesh _diamoundCounterText;
        [SerializeField] private tk2dTextMesh _rewardTitle;
        [SerializeField] private tk2dBaseSprite _rewardSprite;
        [SerializeField] private tk2dTextMesh _rewardAmountText;
        [SerializeField] private tk2dBaseSprite _diamondIcon;
        [SerializeField] private GameObject _collectButton;

        /// <summary>
        /// Diamond total read from the currency manager when the data pack arrives. It is treated
        /// as the total that already includes the reward and is the ceiling for mCurrentQuantity.
        /// </summary>
        private float mQuantityAfterReward;
        private float mRemainingRewardAmount;
        private float mCurrentQuantity;
        /// <summary>
        /// Share of the reward each spawned diamond carries: reward / NUMBER_OF_DIAMONDS_TO_SPAWN.
        /// For example, 100 diamonds over 10 spawns gives 10 per diamond. It is kept as a float so
        /// uneven splits are not truncated.
        /// </summary>
        private float mDiamondQuantityIncrement;

        public delegate void DiamondRewardViewHandler(DiamondRewardView diamondRewardView);
        public event DiamondRewardViewHandler OnClose;

        private void Awake() {
            // The first callback is empty and only the second starts collection. Hiding the button
            // afterwards keeps a second press from scheduling another run of spawns.
            RegisterButtonAction(_collectButton.name, (gameobject)=>{ }, (gameobject) =>
                {
                    StartCollecting();

                    _collectButton.SetActive(false);
                });
        }
        public override void OnStart ()
        {

        }
        private void StartCollecting ()
        {
            // Schedules SpawnDiamond with the spawn count and a 0.08 interval argument. The
            // increment set in OnDataPackReceived is divided by the same
            // NUMBER_OF_DIAMONDS_TO_SPAWN, so the remaining amount reaches zero only while both
            // use that constant.
            GameTimeScheduler.Schedule (GameTimeScheduler.ScheduleType.Normal, SpawnDiamond, GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN, 0.08f);
        }
        private void SetRemainingRewardAmount (float amount)
        {
            // Only the label is rounded; the float field keeps its fraction. With 25 spread over
            // 10 spawns, the label shows rounded forms of 22.5, 20, 17.5 and so on.
            _rewardAmountText.text = Mathf.RoundToInt (amount).ToString ();
        }
        private void SpawnDiamond ()
        {
            // The remaining amount drops when the diamond leaves, not when it arrives, so the
            // panel drains ahead of the counter filling.
            mRemainingRewardAmount -= mDiamondQuantityIncrement;
            SetRemainingRewardAmount (mRemainingRewardAmount);

            DiamondEffect diamond = PoolManager.Instance.PopWithoutPoolElement<DiamondEffect> ();
            // The diamond starts at the reward icon's position, offset by 0.05 on z from it.
            diamond.transform.position = new Vector3 (_diamondIcon.transform.position.x, _diamondIcon.transform.position.y, _diamondIcon.transform.position.z - 0.05f);
            diamond.MoveTo (_diamondCounter.CurrencyIconPosition, GameConstants.DIAMOND_HUD_PARTICLE_MOVE_TIME, delegate(DiamondEffect arrivedDiamond) {
                mCurrentQuantity += mDiamondQuantityIncrement;
                // The Min clamp caps the counter at the post-reward total, so float error
                // accumulated over many additions cannot show more than the player owns.
                mCurrentQuantity = Mathf.Min (mCurrentQuantity, mQuantityAfterReward);
                // OnMarqueeEnded is passed as the completion callback of this animated update,
                // once per arriving diamond.
                _diamondCounter.SetCounterValueAnimated (mCurrentQuantity, 0.2f, OnMarqueeEnded);
                _diamondCounter.PlayIconScaleAnimation ();
            });
        }
        private void OnMarqueeEnded ()
        {
            // Removal of this view's layer goes through the scheduler with arguments 1 and 1
            // instead of happening inside the counter callback.
            GameTimeScheduler.Schedule (GameTimeScheduler.ScheduleType.Normal, () =>
            {
                LayerManager.Instance.RemoveLayer (this.gameObject, false, true);
            }, 1, 1);
        }
        public override void OnLayerEffectStarted (bool removing)
        {
            // The lower-volume lock added when the layer appears is released here when it is
            // removed, so the two branches must stay paired.
            if (removing)
            {
                SoundController.RemoveLowerVolumeLock ();

                // Refreshes the diamond counters on screen.
                CurrencyCounter[] allCounters = FindObjectsOfType<CurrencyCounter>();
                foreach(CurrencyCounter currencyCounter in allCounters) {
                    if (currencyCounter.Currency == TypeOfCurrencies.Diamonds) {
                        currencyCounter.UpdateValue (true);
                    }
                }

                // Raised after the counters refresh, so handlers see the updated counters.
                if (OnClose != null) {
                    OnClose (this);
                }
            }
            else
            {
                SoundController.AddLowerVolumeLock ();
            }
        }
        public override void OnLayerEffectFinished (bool removing)
        {
            // The aura appears only once the showing effect has finished, never at the end of
            // removal.
            if (!removing)
            {
                _outerAura.Show ();
            }
        }
        public override void OnDataPackReceived (object dataPack)
        {
            // Direct cast: a data pack of any other type throws InvalidCastException.
            DiamondRewardDatapack diamondRewardDatapack = (DiamondRewardDatapack) dataPack;
            CoinStoreItem coinStoreItem = diamondRewardDatapack.CoinStoreItem;

            mRemainingRewardAmount = diamondRewardDatapack.RewardingAmount;
            mDiamondQuantityIncrement = mRemainingRewardAmount / GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN;
            BaseCurrencyType currencyDiamonds = CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Diamonds.ToString());
            mQuantityAfterReward = currencyDiamonds.GetValue();

            // Example: a total of 500 after a reward of 100 starts the counter at 400, and ten
            // arrivals of 10 each bring it to 500.
            float initialValue = mQuantityAfterReward - mRemainingRewardAmount;
            mCurrentQuantity = initialValue;
            _diamondCounter.SetCounterValue(initialValue, true);

            // The title is the localized coin pack name from the COIN_PACKS section, upper-cased
            // with the invariant culture.
            TextMeshFormatter.FormatTextMeshFollowingTemplate (new Tk2dTextMeshContainer (_rewardTitle), LocalizationManager.GetText ("COIN_PACKS", coinStoreItem.LocalizedNameKey).ToUpperInvariant (), true);

            _rewardSprite.spriteId = coinStoreItem.SpriteId;

            SetRemainingRewardAmount (mRemainingRewardAmount);
        }
    }
}
