/*
 * Shows a video offer popup whose close and watch buttons are registered by GameObject name in
 * Awake, running Cancel and WatchVideo from the second callback while the first does nothing. A
 * received data pack supplies a localized key whose uppercase text is formatted into the main text
 * mesh, and the diamond reward count is written into its own text mesh. Escape acts like the close
 * button.
 */
using System;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.Text;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections]
    public class VideoOfferView : BaseVideoOfferView
    {
        [SerializeField]
        private tk2dTextMesh _text;

        [SerializeField]
        private tk2dTextMesh _diamondQuantity;

        [SerializeField]
        private GameObject _closeButton;

        [SerializeField]
        private GameObject _watchVideoButton;

        private void Awake()
        {
            RegisterButtonAction(
                _closeButton.name, up => { }, down => Cancel());
            RegisterButtonAction(
                _watchVideoButton.name, up => { }, down => WatchVideo());
        }

        public override void OnStart()
        {
        }

        public override void OnDataPackReceived(object dataPack)
        {
            base.OnDataPackReceived(dataPack);
            // A direct cast, so a data pack of any other type throws here.
            var typedDataPack = (VideoOfferWithCustomTextDatapack)dataPack;
            // The section value is converted with ToString before lookup, and the result is
            // uppercased before formatting.
            var text = LocalizationManager.GetText(
                typedDataPack.LocalizedSession.ToString(),
                typedDataPack.LocalizedKey).ToUpper();
            TextMeshFormatter.FormatTextMeshFollowingTemplate(
                new Tk2dTextMeshContainer(_text),
                text,
                true);
        }

        public override bool OnEscapeKeyDown()
        {
            Cancel();
            return true;
        }

        protected override void SetDiamondRewardQuantity(int quantity)
        {
            _diamondQuantity.text = quantity.ToString();
        }
    }
}
