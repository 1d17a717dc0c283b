/*
 * Records how a player's first session ended as an analytics event: how many distinct levels they
 * played, the highest level reached, and the scene and top layer that were showing when the game
 * closed. The constructor stores the raw values. The EventParameter properties turn them into
 * strings when read, and put in placeholder values when the level is null or the top layer is null
 * or empty. CreateFromLevelEnded is a shortcut for sessions that closed on the level-ended screen;
 * it builds the top-layer value from that view's type name and whether the level was won or lost.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class FinishedFirstSession : BaseParametrizedEvent
    {
        #region Constants

        /// <summary>
        /// Placeholder that HigherLevelPlayed reports when the stored level is null.
        /// </summary>
        private const string NO_LEVEL_PLAYED_VALUE = "NoLevelPlayed";
        /// <summary>
        /// Placeholder that TopLayerWhenTheGameWasClosed reports when the stored top layer is null
        /// or empty.
        /// </summary>
        private const string NO_TOP_LAYER_VALUE = "NoTopLayer";
        /// <summary>
        /// Suffixes that CreateFromLevelEnded appends after an underscore, so a win gives
        /// LevelEndedView_Won.
        /// </summary>
        private const string WON_VALUE = "Won";
        private const string LOSE_VALUE = "Lose";

        #endregion

        #region Fields

        private int _mNumberOfDistinctLevelsPlayed;
        private LevelIdentification _mHigherLevelPlayed;
        private string _mSceneWhenTheGameWasClosed;
        private string _mTopLayerWhenTheGameWasClosed;

        #endregion

        #region Constructors

        public FinishedFirstSession(int numberOfDistinctLevelsPlayed, LevelIdentification higherLevelPlayed,
            string sceneWhenTheGameWasClosed, string topLayerWhenTheGameWasClosed)
        {
            _mNumberOfDistinctLevelsPlayed = numberOfDistinctLevelsPlayed;
            _mHigherLevelPlayed = higherLevelPlayed;
            _mSceneWhenTheGameWasClosed = sceneWhenTheGameWasClosed;
            _mTopLayerWhenTheGameWasClosed = topLayerWhenTheGameWasClosed;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            get { return "FinishedFirstSession"; }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string NumberOfDistinctLevelsPlayed { get { return _mNumberOfDistinctLevelsPlayed.ToString(); } }

        [EventParameter]
        public string HigherLevelPlayed
        {
            get
            {
                var resultValue = NO_LEVEL_PLAYED_VALUE;
                if (_mHigherLevelPlayed != null)
                {
                    resultValue = _mHigherLevelPlayed.ToUnderscoreString();
                }
                return resultValue;
            }
        }

        /// <summary>
        /// Returned exactly as stored, with no placeholder, so a null scene is passed through as
        /// null.
        /// </summary>
        [EventParameter]
        public string SceneWhenTheGameWasClosed { get { return _mSceneWhenTheGameWasClosed; } }

        [EventParameter]
        public string TopLayerWhenTheGameWasClosed
        {
            get
            {
                // A null and an empty string both fall back to NoTopLayer, so this parameter is
                // never empty.
                var resultValue = NO_TOP_LAYER_VALUE;
                if (!string.IsNullOrEmpty(_mTopLayerWhenTheGameWasClosed))
                {
                    resultValue = _mTopLayerWhenTheGameWasClosed;
                }
                return resultValue;
            }
        }

        #endregion

        #region Instanciating methods

        public static FinishedFirstSession CreateFromLevelEnded(int numberOfDistinctLevelsPlayed,
                                                                LevelIdentification higherLevelPlayed,
                                                                string sceneWhenTheGameWasClosed, bool won)
        {
            // typeof(...).Name gives the class name without its namespace, so a loss yields
            // LevelEndedView_Lose.
            return new FinishedFirstSession(numberOfDistinctLevelsPlayed, higherLevelPlayed, sceneWhenTheGameWasClosed,
                string.Concat(typeof(LevelEndedView).Name, "_", won ? WON_VALUE : LOSE_VALUE));
        }

        #endregion
    }
}
