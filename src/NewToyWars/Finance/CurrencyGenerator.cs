/*
 * Map component that lets the player collect a monetary currency once every MinutesToGenerate
 * minutes. Load reads the last collection time from SaveManager, then either schedules
 * OpenCurrencyProduction for the seconds left or opens production at once. ProduceCurrency adds
 * AmountToGenerate, saves the current time and schedules the next opening. CanProduceCurrency
 * holds the open or closed state, and OnCurrencyProductionStateChanged reports each change. Load
 * must be called after Awake, since it needs the map element, and resuming from a pause reloads
 * only once Load has run.
 */
using FullInspector;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Map;
using peldador.Utils;
using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance {
    [RequireComponent(typeof(MapElementShortcut))]
    public class CurrencyGenerator :  BaseBehavior {
        #region Fields

        private MapElementShortcut mMapElement;

        private bool mIsLoaded;

        private MonetaryCurrencyType mMonetaryCurrencyType;

        /// <summary>
        /// Null until first set, so the first SetCanProduceCurrency call always raises the state
        /// event, even when it sets false.
        /// </summary>
        private bool? _mCanProduceCurrency;

        #endregion

        #region Properties

#pragma warning disable 0109
        #region Other Properties

        [SerializeField]
        private float _amountToGenerate;

        /// <summary>
        /// The first evaluator entry whose condition holds wins, in array order. If none holds, or
        /// the array is null, the plain serialized amount applies. The value is read at collection
        /// time, so conditions are checked when ProduceCurrency runs.
        /// </summary>
        [HideInInspector]
        public float AmountToGenerate
        {
            get
            {
                if (_evaluatorAmounts != null)
                {
                    foreach (EvaluatorAmount evaluatorAmount in _evaluatorAmounts)
                    {
                        if (evaluatorAmount.Evaluate())
                        {
                            return evaluatorAmount.AmountToGenerate;
                        }
                    }
                }

                return _amountToGenerate;
            }
        }

        [SerializeField]
        private EvaluatorAmount[] _evaluatorAmounts;

        #endregion

        #region Other Public Properties

        [HideInInspector]
        public bool CanProduceCurrency {
            get {
                return _mCanProduceCurrency ?? false;
            }
        }

        #endregion

        #region Other SerializeField Properties

        [CurrencyList]
		[SerializeField]
		private string _currencyToGenerate;

		[HideInInspector]
		public string CurrencyToGenerate {
			get {
				return _currencyToGenerate;
			}
		}

        #endregion

        #region Other Properties

        [SerializeField]
        private EvaluatorInteger[] _evaluatorMinutesToGenerate;

        [SerializeField]
		private int _minutesToGenerate;

        #endregion

        #region Other HideInInspector Properties

        /// <summary>
        /// Same first-match rule as AmountToGenerate, over the minute evaluators. Load, the
        /// remaining-time math and scheduling all read this again on each use.
        /// </summary>
        [HideInInspector]
        public int MinutesToGenerate {
            get {
                if (_evaluatorMinutesToGenerate != null) {
                    foreach (var evaluatorMinutes in _evaluatorMinutesToGenerate) {
                        if (evaluatorMinutes.Evaluate()) {
                            return evaluatorMinutes.Value;
                        }
                    }
                }

                return _minutesToGenerate;
            }
        }

        #endregion

        #region Protected Properties

        #endregion

        #endregion

        #region Events

        public event CurrencyGeneratorHandle OnCurrencyProductionStateChanged;

        public event CurrencyGeneratorHandle OnCurrencyProductionScheduled;

        public delegate void CurrencyGeneratorHandle(CurrencyGenerator currencyGenerator);

        #endregion

        #region Methods

        #region Unity Methods

        private void SetCanProduceCurrency(bool canProduce) {
            // The event fires only on a real change, or on the first set while the field is still
            // null.
            if (_mCanProduceCurrency != canProduce || _mCanProduceCurrency == null) {
                _mCanProduceCurrency = canProduce;

                if (OnCurrencyProductionStateChanged != null) {
                    OnCurrencyProductionStateChanged(this);
                }
            }
        }

        protected override void Awake() {
            base.Awake();

            mMapElement = GetComponent<MapElementShortcut>();

			// The currency named in _currencyToGenerate must be a MonetaryCurrencyType, or the
			// cast below throws InvalidCastException. CurrencyManager must already be initialized
			// when this Awake runs.
			var currency = CurrencyManager.Instance.GetCurrency(_currencyToGenerate);
			mMonetaryCurrencyType = (MonetaryCurrencyType)currency;

            mIsLoaded = false;
        }

        /// <summary>
        /// When the app comes back, Load runs again, so the remaining time is recomputed from the
        /// wall clock and the saved time.
        /// </summary>
        private void OnApplicationPause(bool paused) {
            if (paused == false) {
                if (mIsLoaded) {
                    Load();
                }
            }
        }

        #endregion

        #region Public Methods

        #region Other Methods

        public void Load() {
            mIsLoaded = true;

            long lastTimeUsedTicks = SaveManager.GetLastTimeUsedCurrencyGenerator(mMapElement.Identification);
            // A stored zero is treated as never used. The time is backdated by MinutesToGenerate,
            // so a new generator is ready at once, and it is saved so this happens only once. With
            // 30 minutes, it saves now minus 30 minutes.
            if (lastTimeUsedTicks == 0) {
                lastTimeUsedTicks = DateTime.Now.AddMinutes(MinutesToGenerate * -1).Ticks;

                SaveManager.SetLastTimeUsedCurrencyGenerator(mMapElement.Identification, lastTimeUsedTicks);
            }

            var remainingSecondsToOpen = GetRemainingSecondsToOpen(lastTimeUsedTicks);
            if (remainingSecondsToOpen != null) {
                ScheduleOpenCurrencyProduction(remainingSecondsToOpen.Value);
                SetCanProduceCurrency(false);
            }
            else {
                // Clears any pending opening, so no scheduled call fires after production is
                // already open.
                GameTimeScheduler.RemoveAll(OpenCurrencyProduction);

                OpenCurrencyProduction();
            }
        }

        private void OpenCurrencyProduction() {
            SetCanProduceCurrency(true);
        }

        /// <summary>
        /// Does nothing while production is closed. Otherwise it pays out and restarts the timer,
        /// which closes production again.
        /// </summary>
        public void ProduceCurrency() {
            if (CanProduceCurrency) {
                mMonetaryCurrencyType.AddValue(AmountToGenerate);
                ScheduleFromBegin();
            }
        }

        #endregion

        #region SaveDate Methods

        /// <summary>
        /// Returns null once at least MinutesToGenerate minutes have passed, and otherwise the
        /// seconds left. With 10 minutes and 7.5 elapsed, 600 − 450 gives 150 seconds.
        /// </summary>
        private float? GetRemainingSecondsToOpen(long lastTimeUsedTicks) {
            var lastTimeUsed = new DateTime(lastTimeUsedTicks);
            var timeSpanFromPreviousUsage = DateTime.Now - lastTimeUsed;

            if (timeSpanFromPreviousUsage.TotalMinutes >= MinutesToGenerate) {
                return null;
            }

            var wholeSeconds = MinutesToGenerate * 60;
            var subtraction = (float)timeSpanFromPreviousUsage.TotalSeconds;

            var secondsToWait = (float)(wholeSeconds - subtraction);

            return secondsToWait;
        }

        /// <summary>
        /// Computed only while production is closed; null while it is open.
        /// </summary>
        [HideInInspector]
        public float? RemainingSecondsToOpen
        {
            get
            {
                if (!CanProduceCurrency)
                {
                    var lastTimeUsed = SaveManager.GetLastTimeUsedCurrencyGenerator(mMapElement.Identification);

                    return GetRemainingSecondsToOpen(lastTimeUsed);
                }

                return null;
            }
        }

        /// <summary>
        /// The saved last use plus MinutesToGenerate. A use at 10:00 with 30 minutes unlocks at
        /// 10:30. Null while production is open.
        /// </summary>
        [HideInInspector]
        public DateTime? UnlockedDate {
            get {
                if (!CanProduceCurrency) {
                    var lastTimeUsed = SaveManager.GetLastTimeUsedCurrencyGenerator(mMapElement.Identification);

                    var unlockedDate = new DateTime(lastTimeUsed).AddMinutes(MinutesToGenerate);

                    return unlockedDate;
                }

                return null;
            }
        }

        #endregion

        #region Schedule Methods

        private void ScheduleOpenCurrencyProduction(float timeInSeconds) {
            // Earlier scheduled openings are removed before the new one is added, so repeated Load
            // calls do not stack callbacks.
            GameTimeScheduler.RemoveAll(OpenCurrencyProduction);
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, OpenCurrencyProduction, 1U, timeInSeconds);
        }

        private void ScheduleFromBegin() {
            // Saving comes before scheduling, so RemainingSecondsToOpen and UnlockedDate count
            // from this moment.
            SaveManager.SetLastTimeUsedCurrencyGenerator(mMapElement.Identification, DateTime.Now.Ticks);

            ScheduleOpenCurrencyProduction(MinutesToGenerate * 60);

            SetCanProduceCurrency(false);

            if (OnCurrencyProductionScheduled != null) {
                OnCurrencyProductionScheduled(this);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Removes the scheduled opening, so none stays registered for this component after it is
        /// destroyed.
        /// </summary>
        private void OnDestroy() {
            GameTimeScheduler.RemoveAll(OpenCurrencyProduction);
        }

        #endregion

        #endregion

        #endregion

#pragma warning restore
    }
}
