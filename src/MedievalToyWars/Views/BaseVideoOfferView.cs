using peldador.Utils.LayerSystem;


namespace peldador.MedievalToyWars.Views
{
    /// <summary>
    /// Base of the views that offer a video for a coin pack: the data pack brings the pack, the
    /// scenario and the callbacks; the view shows the pack's quantity and calls WatchVideo or
    /// Cancel from its buttons.
    /// </summary>
    public abstract class BaseVideoOfferView : IInputReceivable
    {
        #region Fields.

        private VideoOfferDatapack mDatapack;

        #endregion


        #region Behaviour.

        /// <summary>
        /// The view leaves before the video starts; the data pack's result handler hears how the
        /// video went.
        /// </summary>
        protected void WatchVideo()
        {
            Close();

            if (mDatapack.OnWatchVideo != null)
                mDatapack.OnWatchVideo();

            AdsManager.TryShowVideo(mDatapack.VideoScenario, mDatapack.VideoResultHandler);
        }

        protected void Cancel()
        {
            Close();

            if (mDatapack.OnCancelAction != null)
                mDatapack.OnCancelAction();
        }

        private void Close()
        {
            LayerManager.Instance.RemoveLayer(gameObject, false, true);
        }

        #endregion


        #region IInputReceivable implementation.

        /// <summary>
        /// dataPack must be a VideoOfferDatapack (or a subclass), otherwise the cast throws.
        /// </summary>
        public override void OnDataPackReceived(object dataPack)
        {
            mDatapack = (VideoOfferDatapack)dataPack;
            SetDiamondRewardQuantity(mDatapack.CoinPackGood.Quantity);
        }

        #endregion


        #region To override.

        protected abstract void SetDiamondRewardQuantity(int quantity);

        #endregion
    }
}
