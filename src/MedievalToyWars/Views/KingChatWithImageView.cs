/*
 * Shows a titled king dialogue with artwork and a coloured strip on its own layer. The data pack
 * sets the strip colour, sprite, localized title and message, and two callbacks; the message goes
 * to the shared KingChat in typing mode. The close button, OK or Escape all call Close, which
 * removes the layer and then runs the OK callback. The close callback runs later, when the removal
 * effect finishes.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(2)]
    public class KingChatWithImageView : BaseKingChatView
    {
        #region Inspector fields
        [SerializeField]
        private GameObject _closeButton;
        [SerializeField]
        private tk2dTextMesh _titleTextMesh;
        [SerializeField]
        private tk2dBaseSprite _image;
        [SerializeField]
        private GameObject _kingChatAnchor;
        [SerializeField]
        private tk2dSlicedSprite _strip;
        #endregion
        #region Private fields
        private Action mOkAction;
        private Action mOnCloseAction;
        #endregion
        private void Awake()
        {
            // Only the second handler closes the view; the first one is empty.
            RegisterButtonAction(_closeButton.name, (go) => { }, gameobject => { Close(); });
        }
        public override void OnStart()
        {
        }
        private void Close()
        {
            // Removal is requested before the OK callback runs, which is the reverse of
            // KingChatView's order.
            LayerManager.Instance.RemoveLayer(gameObject);
            if (mOkAction != null)
                mOkAction();
        }
        public override void OnLayerEffectFinished(bool removing)
        {
            if (!removing)
            {
                KingChat.StartSaying();
            }
            else
            {
                // This runs only on the removal pass, after the exit effect, so it fires after
                // mOkAction has already run.
                if(mOnCloseAction != null)
                    mOnCloseAction();
            }
        }
        protected override void OnDataPackReceived(object dataPack, KingChat kingChat)
        {
            KingChatWithImageDatapack pack = (KingChatWithImageDatapack)dataPack;
            mOkAction = pack.OkAction;
            mOnCloseAction = pack.CloseAction;
            _strip.color = pack.StripColor;
            _image.SetSprite(pack.MapOnlyArtworkSpriteAlias);
            // The title is upper-cased with the invariant culture, so the result does not depend
            // on the device locale.
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_titleTextMesh),
                LocalizationManager.GetText(pack.LocalizedSessionTitle, pack.LocalizedKeyTitle).ToUpperInvariant(),
                true);
            string localizedText = LocalizationManager.GetText(pack.LocalizedSessionMessage, pack.LocalizedKeyMessage);
            kingChat.transform.parent = _kingChatAnchor.transform;
            kingChat.transform.localPosition = Vector3.zero;
            kingChat.Initialize(this, KingChatTextMode.TypingMachine, localizedText, true, Close);
            kingChat.OkPosition = KingChatOkPositions.BottomRight;

        }
        protected override void OnEscapeKeyDownWhenNotTyping()
        {
            Close();
        }
    }
}
