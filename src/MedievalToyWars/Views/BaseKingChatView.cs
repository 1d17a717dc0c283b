using peldador.MedievalToyWars.InterfaceElements;
using peldador.Utils.LayerSystem;


namespace peldador.MedievalToyWars.Views
{
    /// <summary>
    /// Base of the views in which the king speaks: the data pack brings a new KingChat, which the
    /// view places and initializes, and Escape first finishes the typing before it reaches the
    /// view.
    /// </summary>
    public abstract class BaseKingChatView : IInputReceivable
    {
        #region Fields.

        private KingChat mKingChat;

        #endregion


        #region Properties.

        /// <summary>
        /// Null until the data pack is received.
        /// </summary>
        protected KingChat KingChat
        {
            get { return mKingChat; }
        }

        #endregion


        #region IInputReceivable implementation.

        /// <summary>
        /// The chat is created from its prefab for each data pack; the view parents it under its
        /// own anchor, so it goes away with the view.
        /// </summary>
        public override void OnDataPackReceived(object dataPack)
        {
            mKingChat = KingChat.Create();
            OnDataPackReceived(dataPack, mKingChat);
        }

        /// <summary>
        /// A press while the king is typing writes the whole text at once, as a touch on the chat
        /// does; only a press after it reaches the view.
        /// </summary>
        public override bool OnEscapeKeyDown()
        {
            if (mKingChat.IsTyping)
                mKingChat.CancelChat();
            else
                OnEscapeKeyDownWhenNotTyping();

            return true;
        }

        #endregion


        #region To override.

        protected abstract void OnDataPackReceived(object dataPack, KingChat kingChat);

        protected abstract void OnEscapeKeyDownWhenNotTyping();

        #endregion
    }
}
