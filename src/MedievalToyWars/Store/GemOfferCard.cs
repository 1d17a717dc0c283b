/*
 * Displays one gem pack offer and handles getting it. When the item is a BuyableCoinStoreItem, the
 * card shows the store's localized price, starts an in-app purchase on tap and waits for
 * PurchaseSuccessful with its alias. Otherwise it shows watch-video text, tries a rewarded video
 * on tap, and on success calls Use on the alias in OnVideoResult. In both cases the callback
 * passed to RegisterInputs runs once the pack is obtained. InitializeInternal reads the pack
 * quantity and the optional free gems from the CoinPackGood found by the item's alias.
 */
using peldador.Ads;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Purchasing;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;

using System;

using UnityEngine;

namespace peldador.MedievalToyWars.Store
{
    public class GemOfferCard : BasePoolableStoreItemView<CoinStoreItem>
    {
        private const string FREE_GEMS_TEXT_FORMAT = "{0} {1}";
        private const string BUY_COIN_PACK_NAME_FORMAT = "BuyCoinPack_{0}";

        [SerializeField]
        private tk2dTextMesh _offerTitle;

        [SerializeField]
        private tk2dBaseSprite _offerArt;

        [SerializeField]
        private MultiplePositionsSetter _pricePositionSetter;

        [SerializeField]
        private tk2dTextMesh _offerQuantity;

        [SerializeField]
        private tk2dTextMesh _offerPrice;

        [SerializeField]
        private tk2dTextMesh _freeDiamondsInfo;

        [SerializeField]
        private GameObject _buyButton;

        /// <summary>
        /// Set by RegisterInputs and called from both completion handlers, so RegisterInputs has to
        /// run before a purchase or video can finish.
        /// </summary>
        private Action<GemOfferCard> mOnBuyAction;

        /// <summary>
        /// Two layouts for the same price mesh: two lines for the no-connection and watch-video
        /// texts, and one line for a real price.
        /// </summary>
        private TextMeshFormatTemplate mNoConnectionTemplate;
        private TextMeshFormatTemplate mRealPriceTemplate;
        private TextMeshFormatTemplate mFreeDiamondsTemplate;

        private ITextMesh mOfferPriceTextMesh;
        private ITextMesh mFreeDiamondsInfoTextMesh;

        protected override void Awake()
        {
            base.Awake();

            mOfferPriceTextMesh = new Tk2dTextMeshContainer(_offerPrice);
            mNoConnectionTemplate = TextMeshFormatter.GetTemplate(mOfferPriceTextMesh);
            mNoConnectionTemplate.NumberOfLines = 2;
            mRealPriceTemplate = TextMeshFormatter.GetTemplate(mOfferPriceTextMesh);
            mRealPriceTemplate.NumberOfLines = 1;
            mFreeDiamondsInfoTextMesh = new Tk2dTextMeshContainer(_freeDiamondsInfo);
            mFreeDiamondsTemplate = TextMeshFormatter.GetTemplate(mFreeDiamondsInfoTextMesh);
        }

        private void OnPurchaseSuccessful(string itemIdentifier)
        {
            // Every subscribed card receives every purchase event; only the card whose alias
            // matches calls back.
            if(StoreItem.Alias.Equals(itemIdentifier))
            {
                mOnBuyAction(this);
            }
        }

        private void OnVideoResult(VideoResult videoResult, Type provider)
        {
            // A failed video changes nothing; on success Use runs on the alias before the
            // callback.
            if(videoResult.Success)
            {
                StoreItem.Alias.Use(false, null);
                mOnBuyAction(this);
            }
        }

        protected override void InitializeInternal(CoinStoreItem storeItem)
        {
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_offerTitle), LocalizationManager.GetText("COIN_PACKS", StoreItem.LocalizedNameKey).ToUpperInvariant(), true);
            _offerArt.spriteId = storeItem.SpriteId;

            string shopPackageAlias = storeItem.Alias;
            CoinPackGood coinPackGood = shopPackageAlias.SearchBuyableGood<CoinPackGood>();

            int offerQuantity = coinPackGood.Quantity;
            
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_offerQuantity), offerQuantity.ToString(), true);
            // The button name embeds the alias, which gives RegisterInputs a separate key for each
            // pack.
            _buyButton.name = string.Format(BUY_COIN_PACK_NAME_FORMAT, shopPackageAlias);

            // Free gems are optional. When present, the info text is shown and the price block
            // moves to the WithFreeDiamonds position group; otherwise it uses Normal.
            bool showFreeGems = coinPackGood.FreeGemsQuantity.HasValue;
            _freeDiamondsInfo.gameObject.SetActive(showFreeGems);
            _pricePositionSetter.SetPositionsOfGroup(showFreeGems ? "WithFreeDiamonds" : "Normal");

            if (showFreeGems)
            {
                string freeLocalized = LocalizationManager.GetText("INTERFACE", "FREE_TEXT").ToUpperInvariant();
                // A free quantity of 10.5 rounds to 10 (halves go to even), giving "10 " followed
                // by the uppercase localized free text.
                string freeGemsText = string.Format(FREE_GEMS_TEXT_FORMAT, Mathf.RoundToInt(coinPackGood.FreeGemsQuantity.Value), freeLocalized);
                TextMeshFormatter.FormatTextMeshFollowingTemplate(mFreeDiamondsInfoTextMesh, freeGemsText, mFreeDiamondsTemplate);
            }
        }

        public override void UpdateExternPrices()
        {
            // Despite its name, this local holds the alias, which is the key for the localized
            // store price.
            string price = StoreItem.Alias;
            bool noConnection;

            string message = null;

            // Only BuyableCoinStoreItem packs have a real price; an empty result means no price
            // came back, so the no-connection text is shown.
            if(StoreItem is BuyableCoinStoreItem)
            {
                string realPrice = InternalPurchaseManager.GetLocalizedItemPrice(price);

                if(string.IsNullOrEmpty(realPrice))
                {
                    message = LocalizationManager.GetText("INTERFACE", "NO_CONNECTION_TEXT").ToUpperInvariant();
                    noConnection = true;
                }
                else
                {
                    message = realPrice;
                    noConnection = false;
                }
            }
            else
            {
                message = LocalizationManager.GetText("INTERFACE", "WATCH_VIDEO_TEXT").ToUpperInvariant();
                // Here noConnection only selects the two-line template for the longer watch-video
                // text.
                noConnection = true;
            }

            TextMeshFormatter.FormatTextMeshFollowingTemplate(mOfferPriceTextMesh, message, noConnection ? mNoConnectionTemplate : mRealPriceTemplate);
        }

        protected override void ShowInternal()
        {
            // Video packs do not subscribe; OnDestroy repeats the same type test, so it removes
            // only what was added.
            if(StoreItem is BuyableCoinStoreItem)
            {
                PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
            }
        }

        public void RegisterInputs(IInputReceivable inputReceivable, Action<GemOfferCard> onBuyAction)
        {
            mOnBuyAction = onBuyAction;

            inputReceivable.RegisterButtonAction(_buyButton.name, gameobject => { }, gameobject => 
            {
                if(StoreItem is BuyableCoinStoreItem)
                {
                    InternalPurchaseManager.BeginPurchasing(StoreItem.Alias);
                }

                else
                {
                    // TryShowVideo reports whether a video was shown, and that is what gets
                    // logged; the reward itself arrives later through OnVideoResult.
                    bool videoShown = AdsManager.TryShowVideo(VideoScenario.Store, OnVideoResult);
                    AnalyticsController.LogEventWithParameters(new VideoWatchedOnTheStore(videoShown));
                }
            });
        }

        protected override void OnDestroy()
        {
            if(StoreItem is BuyableCoinStoreItem)
            {
                PurchaseManager.PurchaseSuccessful -= OnPurchaseSuccessful;
            }
        }

    }
}
