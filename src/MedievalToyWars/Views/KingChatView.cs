/*
 * Shows a king dialogue on its own layer. When the data pack arrives, the shared KingChat is moved
 * onto an anchor and given the pack's text in typing mode, with OkOnClick as its OK handler.
 * Speaking starts once the layer's appear effect ends. OK, or Escape after typing, runs the stored
 * callback and then removes the layer.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections]
    public class KingChatView : BaseKingChatView
    {        
        #region Private fields
        [SerializeField]
        private GameObject _kingChatAnchor;
        /// <summary>
        /// Callback taken from the data pack; it may be null, so it is checked before each call.
        /// </summary>
        private Action mOkAction;
        #endregion
        public override void OnStart()
        {
            
        }
        private void OkOnClick()
        {
            if (mOkAction != null)
                mOkAction();
            LayerManager.Instance.RemoveLayer(gameObject);
        }
        public override void OnLayerEffectFinished(bool removing)
        {
            // This also fires when the removal effect finishes, so only the appear pass starts the
            // text.
            if (!removing)
            {
                KingChat.StartSaying();
            }
        }
        protected override void OnDataPackReceived(object dataPack, KingChat kingChat)
        {
            KingChatDatapack pack = (KingChatDatapack)dataPack;
            mOkAction = pack.OkAction;
            kingChat.transform.parent = _kingChatAnchor.transform;
            kingChat.transform.localPosition = Vector3.zero;
            kingChat.Initialize(this, KingChatTextMode.TypingMachine, pack.Text, true, OkOnClick);
            kingChat.OkPosition = KingChatOkPositions.BottomCenter;

        }
        protected override void OnEscapeKeyDownWhenNotTyping()
        {
            OkOnClick();
        }
    }
}
