/*
 * Reports a gnome spawn on a specific level and whether the gnome was killed. The level becomes
 * part of the event name through its underscore string, so spawns on different levels are sent
 * under different names. The kill outcome is sent as a True or False parameter.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class SpawnedGnomeOnLevel : BaseParametrizedEvent
    {
        #region Constants

        private const string SPAWNED_GNOME_ON_LEVEL_EVENT_NAME_FORMAT = "SpawnedGnomeOnLevel_{0}";

        #endregion

        #region Fields

        private LevelIdentification mLevelIdentification;
        private bool _mKilledTheGnome;

        #endregion

        #region Constructors

        public SpawnedGnomeOnLevel(LevelIdentification levelIdentification, bool killedTheGnome)
        {
            mLevelIdentification = levelIdentification;
            _mKilledTheGnome = killedTheGnome;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            // For example, a level whose underscore string is X produces SpawnedGnomeOnLevel_X.
            get { return string.Format(SPAWNED_GNOME_ON_LEVEL_EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString()); }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string KilledTheGnome { get { return _mKilledTheGnome.ToString(); } }

        #endregion
    }
}
