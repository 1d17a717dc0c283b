/*
 * Event describing the game at the moment it was closed: the scene, the top layer, the number of
 * levels played, consecutive loads of the scene, and gnome availability. Each parameter is a
 * string property marked EventParameter, and some return null when the value does not apply.
 * Callers use the constructor when an ordinary layer is on top and CreateFromLevelEnded when the
 * level-ended screen is on top, which folds the win or loss into the layer value.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class ClosedTheGame : BaseParametrizedEvent
    {
        private const string NO_TOP_LAYER_VALUE = "NoTopLayer";
        private const string WON_VALUE = "Won";
        private const string LOSE_VALUE = "Lose";

        private int _mNumberOfDistinctLevelsPlayed;
        private string _mSceneWhenTheGameWasClosed;
        /// <summary>
        /// Raw layer name; TopLayerWhenTheGameWasClosed reports null or empty as NoTopLayer.
        /// </summary>
        private string _mTopLayerWhenTheGameWasClosed;
        /// <summary>
        /// Number of consecutive loads of the current scene; reported only when that scene is a
        /// gameplay level.
        /// </summary>
        private int _mCurrentSceneCount;
        /// <summary>
        /// Null while the gnome was still in cooldown, when neither a yes nor a no applies.
        /// </summary>
        private bool? _mSawAGnome;
        private bool _mWasGnomeAvailable;
        private bool _mWasNextLevelVideoLocked;
        private bool _mWasNextLevelDiamondLocked;

        public ClosedTheGame (int numberOfDistinctLevelsPlayed, string sceneWhenTheGameWasClosed, 
                              string topLayerWhenTheGameWasClosed, int currentSceneCount, bool? sawAGnome, 
                              bool wasGnomeAvailable, bool wasNextLevelVideoLocked, bool wasNextLevelDiamondLocked)
        {
            _mNumberOfDistinctLevelsPlayed = numberOfDistinctLevelsPlayed;
            _mSceneWhenTheGameWasClosed = sceneWhenTheGameWasClosed;
            _mTopLayerWhenTheGameWasClosed = topLayerWhenTheGameWasClosed;
            _mCurrentSceneCount = currentSceneCount;
            _mSawAGnome = sawAGnome;
            _mWasGnomeAvailable = wasGnomeAvailable;
            _mWasNextLevelVideoLocked = wasNextLevelVideoLocked;
            _mWasNextLevelDiamondLocked = wasNextLevelDiamondLocked;
        }

        public override string EventName
        {
            get
            {
                return "ClosedTheGame";
            }
        }

        [EventParameter]
        public string NumberOfDistinctLevelsPlayed
        {
            get
            {
                return _mNumberOfDistinctLevelsPlayed.ToString();
            }
        }

        [EventParameter]
        public string SceneWhenTheGameWasClosed
        {
            get
            {
                return _mSceneWhenTheGameWasClosed;
            }
        }

        [EventParameter]
        public string TopLayerWhenTheGameWasClosed
        {
            get
            {
                string reportedValue = NO_TOP_LAYER_VALUE;
                if (!string.IsNullOrEmpty(_mTopLayerWhenTheGameWasClosed))
                {
                    reportedValue = _mTopLayerWhenTheGameWasClosed;
                }

                return reportedValue;
            }
        }

        [EventParameter]
        public string CurrentSceneCount
        {
            get
            {
                // Outside gameplay levels, for example a menu scene, the count is returned as
                // null.
                if (LevelNameProcessor.IsGameplayLevel(_mSceneWhenTheGameWasClosed))
                {
                    return _mCurrentSceneCount.ToString();
                }

                return null;
            }
        }

        [EventParameter]
        public string SawAGnome
        {
            get
            {
                // A present value is sent as the bool's string form, True or False; an absent
                // value gives null.
                if (_mSawAGnome.HasValue)
                {
                    return _mSawAGnome.Value.ToString();
                }

                return null;
            }
        }

        [EventParameter]
        public string WasGnomeAvailable
        {
            get
            {
                return _mWasGnomeAvailable.ToString();
            }
        }

        [EventParameter]
        public string WasNextLevelVideoLocked
        {
            get
            {
                return _mWasNextLevelVideoLocked.ToString();
            }
        }

        [EventParameter]
        public string WasNextLevelDiamondLocked
        {
            get
            {
                return _mWasNextLevelDiamondLocked.ToString();
            }
        }
        
        /// <summary>
        /// Composes the layer value from the LevelEndedView type name, so a win gives
        /// LevelEndedView_Won and a loss gives LevelEndedView_Lose, then passes everything else
        /// unchanged to the constructor.
        /// </summary>
        public static ClosedTheGame CreateFromLevelEnded(int numberOfDistinctLevelsPlayed, string sceneWhenTheGameWasClosed,
                                                         bool won, int currentSceneCount, bool? sawAGnome, 
                                                         bool wasGnomeAvailable, bool wasNextLevelVideoLocked, 
                                                         bool wasNextLevelDiamondLocked)
        {
            return new ClosedTheGame(numberOfDistinctLevelsPlayed, sceneWhenTheGameWasClosed,
                typeof(LevelEndedView).Name + "_" + (won ? WON_VALUE : LOSE_VALUE), currentSceneCount, sawAGnome,
                wasGnomeAvailable, wasNextLevelVideoLocked, wasNextLevelDiamondLocked);
        }
    }
}
