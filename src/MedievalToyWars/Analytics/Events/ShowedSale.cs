/*
 * Reports a sale shown to the player and how it ended. The event name combines a fixed DragonHelm
 * prefix with the appearance member name, giving DragonHelmSale_First or DragonHelmSale_Second.
 * The outcome, Purchased or Closed, is sent as the Action parameter.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class ShowedSale : BaseParametrizedEvent
    {
        #region Constants

        private const string EVENT_NAME_FORMAT = "{0}Sale_{1}";

        #endregion

        #region Inner types

        public enum SaleAppearance
        {
            First,
            Second
        }

        public enum SaleAction
        {
            Purchased,
            Closed
        }

        #endregion

        #region Fields

        private SaleAppearance mSaleAppearance;
        private SaleAction mSaleAction;

        #endregion

        #region Constructors

        public ShowedSale(SaleAppearance saleAppearance, SaleAction saleAction)
        {
            mSaleAppearance = saleAppearance;
            mSaleAction = saleAction;
        }

        #endregion

        #region BaseParametrizedEvent

        public override string EventName
        {
            // The first format slot is always filled with the same literal, so no field controls
            // that part of the name.
            get { return string.Format(EVENT_NAME_FORMAT, "DragonHelm", mSaleAppearance.ToString()); }
        }

        #endregion

        #region Properties

        [EventParameter]
        public string Action { get { return mSaleAction.ToString(); } }

        #endregion
    }
}
