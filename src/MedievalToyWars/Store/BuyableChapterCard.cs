/*
 * Shows a chapter that can be bought either through an in-app store purchase or with diamonds,
 * priced from the shop item named by BuyableStoreItem.StoreAlias. InitializeInternal fills in the
 * coin and diamond prices and gives each buy button a name derived from the level. RegisterInputs
 * later binds actions to those names, so it must run after initialization. Real-money results
 * arrive later through the static PurchaseManager.PurchaseSuccessful event, which ShowInternal
 * subscribes to and OnDestroy unsubscribes from, while diamond purchases finish inside a
 * confirmation popup. Either path ends with the caller's callback, then the subclass's OnBuy, then
 * an analytics event.
 */
using UnityEngine;

using System;
using peldador.Ads;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.Purchasing;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;

namespace peldador.MedievalToyWars.Store
{
    public abstract class BuyableChapterCard : MutableStripColorChapterCard
    {
        /// <summary>
        /// The {0} slot receives the level constraint in underscore form, so each chapter's buttons
        /// get names of their own, and those names are the keys RegisterInputs binds actions to.
        /// </summary>
        const string BUY_WITH_CHAPTER_COINS = "BuyWithChapterCoins_{0}";
        const string BUY_WITH_WORLD_CURRENCY = "BuyWithWorldCurrency_{0}";
        const string BUY_WITH_GEMS = "BuyWithGems_{0}";

        [SerializeField]
        private tk2dBaseSprite _currency01Icon;

        [SerializeField]
        private tk2dTextMesh _currency1Quantity;

        [SerializeField]
        private tk2dTextMesh _currency2Quantity;

        [SerializeField]
        private tk2dTextMesh _currency3Quantity;

        [SerializeField]
        private GameObject _buyWithChapterCoinsButton;

        [SerializeField]
        private GameObject _buyWithWorldCurrencyButton;

        [SerializeField]
        private GameObject _buyWithGemsButton;

        private string _mStoreItemIdentifier;
        /// <summary>
        /// Nullable so that OnDestroy can clear it; the SellIntent getter reads .Value, so it
        /// throws InvalidOperationException if a purchase completes before an intent was assigned
        /// or after the clear.
        /// </summary>
        private SellChapterIntent? _mSellChapterIntent;

        /// <summary>
        /// Kept in a field because a money purchase completes later in OnPurchaseSuccessful, not
        /// inside RegisterInputs.
        /// </summary>
        private System.Action<BuyableChapterCard> mOnItemPurchaseWithMoney;

        /// <summary>
        /// Wraps _currency2Quantity. Both templates below are taken from it: the single-line one is
        /// for a localized price and the two-line one for the longer no-connection text, and
        /// UpdateExternPrices picks one on each update.
        /// </summary>
        private ITextMesh mRealPriceTextMesh;
        private TextMeshFormatTemplate mRealPriceTemplate;
        private TextMeshFormatTemplate mNoConnectionTemplate;

        public abstract bool ShouldOfferVideoWhenDontHaveDiamonds { get; }

        public BuyableChapterStoreItem BuyableStoreItem
        {
            // Casts the base StoreItem, so a card initialized with a plain ChapterStoreItem throws
            // InvalidCastException here; a null StoreItem yields null, which ShowInternal and
            // OnDestroy check for.
            get { return (BuyableChapterStoreItem)StoreItem; }
        }

        public SellChapterIntent SellIntent
        {
            get { return _mSellChapterIntent.Value; }
            set { _mSellChapterIntent = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            
            mRealPriceTextMesh = new Tk2dTextMeshContainer(_currency2Quantity);
            mRealPriceTemplate = TextMeshFormatter.GetTemplate(mRealPriceTextMesh);
            mRealPriceTemplate.NumberOfLines = 1;

            mNoConnectionTemplate = TextMeshFormatter.GetTemplate(mRealPriceTextMesh);
            mNoConnectionTemplate.NumberOfLines = 2;
        }

        protected override void InitializeInternal(ChapterStoreItem storeItem)
        {
            base.InitializeInternal(storeItem);

            string shopItemAlias = BuyableStoreItem.StoreAlias;
            // The non-gem price decides the currency icon and text color of the first price slot
            // as well as the number shown in it.
            peldador.NewToyWars.Finance.Shopping.Price nonGemPrice = ShoppingManagerExtensions.GetNonGemPrice(shopItemAlias);
             
            _currency01Icon.SetSprite(nonGemPrice.CurrencyAlias.GetIconAlias());
            _currency1Quantity.color = nonGemPrice.CurrencyAlias.GetCurrency().GetTextColor();

            // Mathf.RoundToInt rounds halves to the even integer, so an amount of 12.5 shows as 12
            // and 13.5 shows as 14.
            int reducedNonGemPriceInt = Mathf.RoundToInt(nonGemPrice.Amount);
            int diamondPrice = Mathf.RoundToInt(ShoppingManagerExtensions.GetPriceInDiamonds(shopItemAlias).Amount);

            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_currency1Quantity), reducedNonGemPriceInt.ToString(), true);
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_currency3Quantity), diamondPrice.ToString(), true);

            // These names must be set before RegisterInputs runs, because it looks the buttons up
            // by name.
            _buyWithChapterCoinsButton.name = string.Format(BUY_WITH_CHAPTER_COINS, StoreItem.LevelConstraint.ToUnderscoreString());
            _buyWithWorldCurrencyButton.name = string.Format(BUY_WITH_WORLD_CURRENCY, StoreItem.LevelConstraint.ToUnderscoreString());
            _buyWithGemsButton.name = string.Format(BUY_WITH_GEMS, StoreItem.LevelConstraint.ToUnderscoreString());
        }

        protected override void ShowInternal()
        {
            // Only buyable items listen for store results; OnDestroy applies the same guard, so
            // subscription and removal stay paired.
            if(BuyableStoreItem != null)
            {
                PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
            }
        }

        public override void UpdateExternPrices()
        {
            string shopItemAlias = BuyableStoreItem.StoreAlias;
            bool noConnection = false;

            // A null or empty localized price is taken to mean the store price is unavailable; the
            // card then shows the uppercase no-connection text in the two-line template.
            string message = InternalPurchaseManager.GetLocalizedItemPrice(shopItemAlias);

            if(string.IsNullOrEmpty(message))
            {
                noConnection = true;
                message = LocalizationManager.GetText("INTERFACE", "NO_CONNECTION_TEXT").ToUpperInvariant();
            }

            TextMeshFormatter.FormatTextMeshFollowingTemplate(mRealPriceTextMesh, message, noConnection ? mNoConnectionTemplate : mRealPriceTemplate);
        }

        /// <summary>
        /// Registers the buttons inputs required for make the purchasing flow work.
        /// </summary>
        /// <param name="inputReceivable">The input system responsible for actually registering the buttons.</param>
        /// <param name="onItemPurchaseWithMoney">Action invoked when item is purchased with actual money.</param>
        /// <param name="onItemPurchaseWithDiamonds">Action invoked when item is purchased with diamonds.</param>
        public void RegisterInputs(IInputReceivable inputReceivable, Action<BuyableChapterCard> onItemPurchaseWithMoney, Action<BuyableChapterCard> onItemPurchaseWithDiamonds)
        {
            mOnItemPurchaseWithMoney = onItemPurchaseWithMoney;

            // The first callback is a no-op and the second only starts the store flow; the outcome
            // is handled by OnPurchaseSuccessful once the event reports this card's alias.
            inputReceivable.RegisterButtonAction(_buyWithWorldCurrencyButton.name, gameobject => { }, gameobject => 
            {
                InternalPurchaseManager.BeginPurchasing(BuyableStoreItem.StoreAlias);
            });

            inputReceivable.RegisterButtonAction(_buyWithGemsButton.name, gameobject => { }, gameobject => 
            {
                // Loads the confirmation popup and pushes it on top. NO only removes it, while YES
                // attempts the diamond purchase and then removes the popup whatever the outcome.
                GameObject popupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
                LayerManager.Instance.AddLayerOnTop(popupView, true, new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium,
                    string.Format(LocalizationManager.GetText("INTERFACE", "CAMPAIGN_PURCHASE_CONFIRMATION"), 
                        LocalizationManager.GetText("CAMPAIGNS", ChapterDataRetriever.GetLocalizedTitleKey(this.StoreItem.LevelConstraint))),
                        new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "NO_TEXT").ToUpperInvariant(), () => LayerManager.Instance.RemoveLayer(popupView), true),
                        new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "YES_TEXT").ToUpperInvariant(), () =>
                        {
                            // Passes on the input receivable from the parent hierarchy and this
                            // card's ShouldOfferVideoWhenDontHaveDiamonds, with
                            // ShowDefaultCantBuyMessage as the failure callback.
                            ShoppingManagerExtensions.TryBuyItWithDiamonds(GetComponentInParent<IInputReceivable>(), this.BuyableStoreItem.StoreAlias, true, ShouldOfferVideoWhenDontHaveDiamonds, () => 
                            { 
                                // On success the order is: sound, caller callback, subclass OnBuy,
                                // then analytics carrying the current Stars and Amethysts balances
                                // rounded to integers.
                                SoundController.PlayBoughtSound();
                                onItemPurchaseWithDiamonds(this);
                                OnBuy();
                                AnalyticsController.LogEventWithParameters(new UnlockedCampaignWithDiamonds(
                                        this.StoreItem.LevelConstraint, SellIntent, 
                                        Mathf.RoundToInt(CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Stars.ToString()).GetValue()),
                                        Mathf.RoundToInt(CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Amethysts.ToString()).GetValue())
                                    ));
                            }, 
                            ShoppingManagerExtensions.ShowDefaultCantBuyMessage);
                            LayerManager.Instance.RemoveLayer(popupView);
                        }, false)));
            });
        }

        private void OnPurchaseSuccessful(string itemIdentifier)
        {
            // The event is static and shared, so every subscribed card sees every purchase; only
            // the card whose StoreAlias matches reacts.
            if(itemIdentifier.Equals(BuyableStoreItem.StoreAlias))
            {
                mOnItemPurchaseWithMoney(this);
                OnBuy();
                AnalyticsController.LogEventWithParameters(new UnlockedCampaignWithInApp(
                    this.StoreItem.LevelConstraint, 
                    SellIntent, 
                    Mathf.RoundToInt(CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Stars.ToString()).GetValue()),
                    Mathf.RoundToInt(CurrencyManager.Instance.GetCurrency(TypeOfCurrencies.Amethysts.ToString()).GetValue())
                ));
            }
        }

        protected override void OnDestroy()
        {
            if(BuyableStoreItem != null)
            {
                PurchaseManager.PurchaseSuccessful -= OnPurchaseSuccessful;
            }

            // Clears the intent, after which reading SellIntent throws.
            _mSellChapterIntent = null;
        }

        /// <summary>
        /// Subclass hook that runs after either purchase path succeeds, following the caller's
        /// callback.
        /// </summary>
        public abstract void OnBuy();
    }
}
