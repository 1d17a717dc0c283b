/*
 * Shows a discounted offer for one store item: a first-time or last-time banner, the item title,
 * and the normal and sale prices, both read from InternalPurchaseManager using the item's alias
 * and its "_Sale" alias. The buy button starts a purchase of the sale alias. When the
 * purchase-success event reports that alias, the skin is equipped and a flag is set. When the
 * purchase popup later closes, the view closes and reports true to the caller's callback. Closing
 * by button or Escape reports false. Event subscriptions are added in OnStart and removed in
 * OnDestroy, and the static CanShow decides whether an offer is worth showing.
 */
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Store;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.Purchasing;
using peldador.tk2d;
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(2)]
    public class SaleView : IInputReceivable
    {
        /// <summary>
        /// Sale alias is the store alias plus "_Sale", so "Crown" becomes "Crown_Sale".
        /// </summary>
        private const string SALE_ALIAS_FORMAT = "{0}_Sale";
        private const string HELM_TITLE_KEY = "HELM_TITLE_TEXT";

        [SerializeField]
        private GameObject _closeButton;

        [SerializeField]
        private tk2dTextMesh _saleText;

        [SerializeField]
        private tk2dTextMesh _skinTitle;

        [SerializeField]
        private tk2dTextMesh _skinNormalPrice;

        [SerializeField]
        private tk2dTextMesh _skinSalePrice;

        [SerializeField]
        private GameObject _buyButton;

        private SkinStoreItem mStoreItem;

        private string mStoreItemAlias;
        private string mPromotionalStoreItemAlias;
        /// <summary>
        /// Set by a matching purchase and checked when the purchase popup closes, so the view only
        /// closes itself after a real sale.
        /// </summary>
        private bool mBoughtWithSuccess;

        private Action<bool> mOnClose;

        private void Awake()
        {
            RegisterButtonAction(_closeButton.name, (gameobject) => { }, (gameobject) => { Close(false); });
            mBoughtWithSuccess = false;
        }

        private void Close(bool purchased)
        {
            // Removes the layer before invoking the callback, so the callback runs with the view
            // already being removed.
            LayerManager.Instance.RemoveLayer(gameObject);

            if (mOnClose != null)
            {
                mOnClose(purchased);
            }
        }

        private static string GetSaleAlias(string storeAlias)
        {
            return string.Format(SALE_ALIAS_FORMAT, storeAlias);
        }

        private static void GetPrices(string storeAlias, out string normalPrice, out string salePrice)
        {
            normalPrice = InternalPurchaseManager.GetLocalizedItemPrice(storeAlias);
            salePrice = InternalPurchaseManager.GetLocalizedItemPrice(GetSaleAlias(storeAlias));
        }

		void OnDestroy()
		{
			PurchaseManager.PurchaseSuccessful -= OnPurchaseSuccessful;
			InternalPurchaseManager.OnClosePopupView -= OnClosePopupView;
		}

		/// <summary>
		/// If the purchased item is the same skin as the one in the sales view, then the skin is used as
		/// a regular one.
		/// </summary>
		private void OnPurchaseSuccessful(string itemIdentifier)
		{
			// Only purchases of the sale alias count; buying the regular alias does not close or
			// equip through this view.
			if (itemIdentifier.Equals(mPromotionalStoreItemAlias))
			{
				//Equip skin when bought
				if (mStoreItem.UseSkin())
				{
					SoundController.PlayEquipSound(mStoreItem);
				}

				mBoughtWithSuccess = true;
			}
		}

		private void OnClosePopupView()
		{
			// A purchase popup closing without a successful sale leaves this view open.
			if(mBoughtWithSuccess)
			{
				Close(true);
			}
		}

        public override void OnStart()
        { 
			PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
			InternalPurchaseManager.OnClosePopupView += OnClosePopupView;
        }

        public override bool OnEscapeKeyDown()
        {
            Close(false);

            return true;
        }

        public override void OnDataPackReceived(object dataPack)
        {
            SaleDatapack saleDatapack = ((SaleDatapack)dataPack);
            mStoreItem = saleDatapack.StoreItem;
            mOnClose = saleDatapack.OnClose;

            string titleTranslationKey = null;
            // Only hats get a title key; other items show their name alone.
            if (mStoreItem is HatStoreItem)
            {
                titleTranslationKey = HELM_TITLE_KEY;
            }

            // Non-hat items use "{0}", so the title is just the upper-cased name; "Iron" shows as
            // "IRON".
            string titleFormat = (titleTranslationKey != null) ? LocalizationManager.GetText("INTERFACE", titleTranslationKey) : "{0}";

            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_saleText), LocalizationManager.GetText("INTERFACE", (saleDatapack.IsFirstTime) ? "SALE_FIRST_TIME_TEXT" : "SALE_LAST_TIME_TEXT").ToUpperInvariant(), true);
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_skinTitle), string.Format(titleFormat, mStoreItem.Name).ToUpperInvariant(), true);

            // The cast throws InvalidCastException if the item does not implement IBuyableItem.
            IBuyableItem buyableItem = (IBuyableItem)mStoreItem;

            mStoreItemAlias = buyableItem.StoreAlias;
            mPromotionalStoreItemAlias = GetSaleAlias(mStoreItemAlias);

            string normalPrice;
            string salePrice;
            GetPrices(mStoreItemAlias, out normalPrice, out salePrice);
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_skinSalePrice), salePrice, true);
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_skinNormalPrice), normalPrice, true);

            RegisterButtonAction(_buyButton.name, (gameobject) => { }, (gameobject) =>
            {
                // The sale alias is bought, never the regular one, which matches the check in
                // OnPurchaseSuccessful.
                InternalPurchaseManager.BeginPurchasing(mPromotionalStoreItemAlias);
            });
        }

		/// <summary>
		/// Checks if a skin can be shown in sales view. Skin shoud exist and shouldn't be bought.
		/// Skin should also have an associated promotional price
		/// </summary>
		public static bool CanShow(SaleDatapack saleDatapack)
		{
			IBuyableItem buyableItem = (IBuyableItem)saleDatapack.StoreItem;

			// True only when the good exists, has not been bought, and both the normal and the
			// sale price strings are non-empty.
			DurableGood skin = ShoppingManager.SearchBuyableGood<DurableGood>(buyableItem.StoreAlias);
			if (skin != null && !ShoppingManager.IsDurableGoodBuyed(skin))
			{
				string normalPrice;
				string salePrice;
				GetPrices(buyableItem.StoreAlias, out normalPrice, out salePrice);

				if (!string.IsNullOrEmpty(normalPrice) && !string.IsNullOrEmpty(salePrice))
				{
					return true;
				}
			}

			return false;
		}
        
    }
}
