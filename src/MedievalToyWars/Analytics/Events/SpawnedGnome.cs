/*
 * Reports a gnome spawn under a fixed event name that, unlike SpawnedGnomeOnLevel, carries no
 * level. Its single parameter, sent as True or False, tells whether the gnome was killed.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class SpawnedGnome : BaseParametrizedEvent
    {
        #region Names

        private const string EVENT_NAME = "SpawnedGnome";

        #endregion

        #region Fields

        private bool mKilledTheGnome;

        #endregion

        #region Constructors

        public SpawnedGnome(bool killedTheGnome)
        {
            mKilledTheGnome = killedTheGnome;
        }

        #endregion

        #region BaseParametrizedEvent overrides

        public override string EventName
        {
            get { return EVENT_NAME; }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string KilledTheGnome { get { return mKilledTheGnome.ToString(); } }

        #endregion
    }
}
