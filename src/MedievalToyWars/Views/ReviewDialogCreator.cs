using System;
using UnityEngine;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.Views
{
    public static class ReviewDialogCreator
    {
        /// <summary>
        /// Shows a two-button popup (Later, Sure) with the next review text. Sure opens the review
        /// page and, as the review message does, stops further offers. The result gets the choice
        /// once the popup has closed, or null when it closed without one.
        /// </summary>
        public static void ShowReviewDialog(Action<ReviewChoice?> result)
        {
            ReviewChoice? choice = null;
            GameObject popupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
            LayerManager.Instance.AddLayerOnTop(popupView, true,
                new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium, ReviewTextProvider.GetReviewText(),
                    () => { result(choice); },
                    new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "LATER_TEXT").ToUpperInvariant(), () =>
                    {
                        choice = ReviewChoice.Later;
                        LayerManager.Instance.RemoveLayer(popupView, false, true);
                    }, true),
                    new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "SURE_TEXT").ToUpperInvariant(), () =>
                    {
                        choice = ReviewChoice.Sure;
                        ReviewManager.OpenIntent();
                        SaveManagerAdditions.SetShouldNeverOfferReview(true);
                        LayerManager.Instance.RemoveLayer(popupView, false, true);
                    }, false)));
        }
    }
}
