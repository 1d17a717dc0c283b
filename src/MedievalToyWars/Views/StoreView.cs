/*
 * Shows the store as a layer on top of the current screen, filling and switching between the hat
 * and cannon areas. BeginShowing loads the view and adds it as a layer with a StoreDatapack.
 * OnDataPackReceived then aligns this view's currency counters with counters found elsewhere in
 * the scene, builds the cards, selects the requested tab and can scroll to one card by alias.
 * While the view exists, physics stays paused and diamond counters stop updating on their own,
 * refreshing only when diamonds are bought. OnDestroy undoes both, unsubscribes from purchases and
 * runs the close callbacks.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Views {
    [RestrictNumberOfUsedCollections(3)]
    public class StoreView : IInputReceivable {
        /// <summary>
        /// Heading width applied in Awake, replacing the width the sliced sprite has in the scene;
        /// the height is kept.
        /// </summary>
        private const float SHORTENED_HEADING_X_DIMENSION = 298.16f;

        private List<BaseChapterCard> mChapterCards = new List<BaseChapterCard>();
        private List<GemOfferCard> mGemCards = new List<GemOfferCard>();
        private List<HatCard> mHatCards = new List<HatCard>();
        private List<CannonCard> mCannonCards = new List<CannonCard>();
        /// <summary>
        /// Null until SelectTab first runs; OnDataPackReceived reads .Value only after calling
        /// SelectTab.
        /// </summary>
        private StoreTabs? mSelectedTab;
        /// <summary>
        /// Every diamond counter found in the scene, including this view's own. It stays null until
        /// PlaceCurrencyCounters builds it, so the methods that loop over it need that call to have
        /// happened first.
        /// </summary>
        private List<CurrencyCounter> mDiamondCurrencyCounters;
        private Vector2? mCardPositionToFocus;
        /// <summary>
        /// Callback taken from the StoreDatapack and invoked from OnDestroy after OnCloseStore.
        /// </summary>
        private Action mOnClose;

        [SerializeField]
        private CurrencyCounter _amethystsCurrencyCounter;
        [SerializeField]
        private tk2dSlicedSprite _heading;
        [SerializeField]
        private GameObject _closeButton;
        [SerializeField]
        private StoreTab _gemsTabButton;
        [SerializeField]
        private StoreTab _chaptersTabButton;
        [SerializeField]
        private StoreTab _hatsTabButton;
        [SerializeField]
        private StoreTab _cannonsTabButton;
        [SerializeField]
        private ScrollingArea _gemsArea;
        [SerializeField]
        private ScrollingArea _chaptersArea;
        [SerializeField]
        private ScrollingArea _hatsArea;
        [SerializeField]
        private ScrollingArea _cannonArea;
        [SerializeField]
        private MultiplePositionsSetter _tabsPositionSeter;
        /// <summary>
        /// Position after shader shadows.
        /// </summary>
        [SerializeField]
        private Transform _minScrollPosition;

        /// <summary>
        /// This event will be sent when the StoreView is destroyed.
        /// </summary>
        public static event Action OnCloseStore;

        #region Unity callbacks

        void Awake() {
            // For the close button and both tab buttons, only the second handler does anything;
            // the first is empty.
            RegisterButtonAction(_closeButton.name, (gameobject) => { }, (gameobject) => Close());
            // The amethyst counter starts hidden, and because it is inactive,
            // GetComponentsInChildren in PlaceCurrencyCounters leaves it out.
            _amethystsCurrencyCounter.gameObject.SetActive(false);

            // Only the hats and cannons tabs get handlers; SelectTab hides the gems and chapters
            // tab buttons.
            RegisterButtonAction(_hatsTabButton.name, g => {}, g => SelectTab(StoreTabs.Hats));
            RegisterButtonAction(_cannonsTabButton.name, g => {}, g => SelectTab(StoreTabs.Cannons));

            _heading.dimensions = new Vector2(SHORTENED_HEADING_X_DIMENSION, _heading.dimensions.y);

            // This is a static event, so OnDestroy must remove the handler or the event would keep
            // calling it after the view is gone.
            ShoppingManager.OnBuyAndBeforeUse += ShoppingManagerOnBuy;
        }


        /// <summary>
        /// Refreshes the diamond counters by hand after a diamond purchase, because OnStart turned
        /// off their automatic updates. Purchases in other currencies are ignored.
        /// </summary>
        private void ShoppingManagerOnBuy(string alias, string currency) {
            if(currency.GetCurrency() == TypeOfCurrencies.Diamonds) {
                UpdateCurrencyCounters();
            }
        }

        public override void OnLayerEffectStarted(bool removing) {
            // The store sound gets true when the layer appears and false when it leaves; the
            // lower-volume lock added on appearing is removed on leaving.
            SoundController.PlayStoreSound(!removing);
            if(removing) {
                SoundController.RemoveLowerVolumeLock();
            } else {
                SoundController.AddLowerVolumeLock();
            }
        }

        void Close() {
            LayerManager.Instance.RemoveLayer(gameObject, false, true);
        }

        /// <summary>
        /// Moves this view's counters so they sit where the counters of another view sit. Example:
        /// a scene counter at (5, 3) whose parent IInputReceivable is at (1, 1) has offset (4, 2).
        /// With the store at (10, 0), the store's counter of that currency moves to (14, 2) and
        /// keeps its own z.
        /// </summary>
        private void PlaceCurrencyCounters() {
            mDiamondCurrencyCounters = new List<CurrencyCounter>();

            var viewCurrencyCounters = new Dictionary<TypeOfCurrencies, CurrencyCounter>();
            // Keyed by currency, so two active child counters with the same currency make Add
            // throw.
            foreach(var currencyCounter in GetComponentsInChildren<CurrencyCounter>()) {
                viewCurrencyCounters.Add(currencyCounter.Currency, currencyCounter);
            }

            var loadedCurrencyCounters = new Dictionary<TypeOfCurrencies, CurrencyCounter>();
            // FindObjectsOfType also returns this view's own counters. They go into
            // mDiamondCurrencyCounters when they count diamonds, and the comparison below keeps
            // them out of loadedCurrencyCounters.
            foreach(var currencyCounter in FindObjectsOfType<CurrencyCounter>()) {
                var currency = currencyCounter.Currency;

                if(currency == TypeOfCurrencies.Diamonds) {
                    mDiamondCurrencyCounters.Add(currencyCounter);
                }

                // The indexer throws if a scene counter's currency has no active counter in this
                // view. Add throws if two outside counters share a currency.
                if(!viewCurrencyCounters[currency].Equals(currencyCounter)) {
                    loadedCurrencyCounters.Add(currency, currencyCounter);
                }
            }

            // With no outside counters, nothing is moved and the scene positions stand.
            if(loadedCurrencyCounters.Count > 0) {
                foreach(var currency in viewCurrencyCounters.Keys) {
                    var viewCurrencyCounter = viewCurrencyCounters[currency];
                    var viewPosition = viewCurrencyCounter.transform.position;
                    var viewX = viewPosition.x;
                    var viewY = viewPosition.y;
                    var viewZ = viewPosition.z;

                    if(loadedCurrencyCounters.ContainsKey(currency)) {
                        var loadedCurrencyCounter = loadedCurrencyCounters[currency];
                        var loadedParentInputReceivable = loadedCurrencyCounter.GetComponentInParent<IInputReceivable>();
                        var loadedParentPosition = loadedParentInputReceivable.transform.position;
                        viewX = transform.position.x + (loadedCurrencyCounter.transform.position.x - loadedParentPosition.x);
                        viewY = transform.position.y + (loadedCurrencyCounter.transform.position.y - loadedParentPosition.y);
                    } else {
                        // A currency with no outside counterpart keeps its x and takes only the
                        // vertical offset of the first outside counter in dictionary order.
                        var firstLoadedCurrencyCounter = loadedCurrencyCounters[loadedCurrencyCounters.Keys.First()];
                        var parentInputReceivable = firstLoadedCurrencyCounter.GetComponentInParent<IInputReceivable>();
                        viewY = transform.position.y + (firstLoadedCurrencyCounter.transform.position.y - parentInputReceivable.transform.position.y);
                    }

                    viewCurrencyCounter.transform.position = new Vector3(viewX, viewY, viewZ);
                }
            }
        }

        /// <summary>
        /// Physics stays paused for the store's lifetime and is resumed in OnDestroy, where the
        /// diamond counters also go back to automatic updates.
        /// </summary>
        public override void OnStart() {
            ChangeCurrencyCounterUpdateStatus(false);

            PhysicsPauseManager.Instance.Pause();
        }

        /// <summary>
        /// Hides all four areas and the gems and chapters buttons, marks the hats and cannons
        /// buttons, then shows only the chosen area. Any tab other than Hats or Cannons leaves
        /// every area hidden.
        /// </summary>
        private void SelectTab(StoreTabs tab) {
            mSelectedTab = tab;

            _gemsArea.gameObject.SetActive(false);
            _chaptersArea.gameObject.SetActive(false);
            _hatsArea.gameObject.SetActive(false);
            _cannonArea.gameObject.SetActive(false);

            _gemsTabButton.gameObject.SetActive(false);
            _chaptersTabButton.gameObject.SetActive(false);
            _hatsTabButton.SetSelected(tab == StoreTabs.Hats);
            _cannonsTabButton.SetSelected(tab == StoreTabs.Cannons);

            switch(tab) {
                case StoreTabs.Hats:
                    _hatsArea.gameObject.SetActive(true);
                    break;
                case StoreTabs.Cannons:
                    _cannonArea.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Lays out each builder's cards in one horizontal row starting at _minScrollPosition, with
        /// each card's top-left corner at the running (x, y). Example: with a start x of 0, cards 2
        /// wide and a spacing of 0.5, the card centres fall at 1, 3.5 and 6. Each call appends to
        /// mHatCards and mCannonCards.
        /// </summary>
        private void PresentItems() {
            var xInitValue = _minScrollPosition.localPosition.x;
            var yInitValue = _minScrollPosition.localPosition.y;
            var x = xInitValue;
            var y = yInitValue;

            x = xInitValue;
            y = yInitValue;
            foreach(var hatCard in StoreConfiguration.HAT_STORE_BUILDER.BuildAll()) {
                var hatCardSize = hatCard.gameObject.GetSize(true, true);
                mHatCards.Add(hatCard);
                hatCard.transform.parent = _hatsArea.transform;
                hatCard.transform.localPosition = new Vector3(x + hatCardSize.x / 2, y - hatCardSize.y / 2, 0);
                // Purchases need no action here. Equipping a hat makes every hat card recheck its
                // usage state, not just the one equipped.
                hatCard.RegisterInputs(this, purchasedHatCard => {}, equippedHatCard => {
                    RestartAdvisor.Advise();
                    mHatCards.ForEach(lHatCard => {
                        lHatCard.CheckUsageState();
                    });
                });
                x += hatCardSize.x + GameConstants.SPACE_BETWEEN_STORE_ITEMS;
            }
            // Cannons restart from the same origin because they sit in their own scrolling area.
            x = xInitValue;
            y = yInitValue;
            foreach(var cannonCard in StoreConfiguration.CANNON_STORE_BUILDER.BuildAll()) {
                var cannonCardSize = cannonCard.gameObject.GetSize(true, true);
                mCannonCards.Add(cannonCard);
                cannonCard.transform.parent = _cannonArea.transform;
                cannonCard.transform.localPosition = new Vector3(x + cannonCardSize.x / 2, y - cannonCardSize.y / 2, 0);
                cannonCard.RegisterInputs(this, purchasedCannonCard => {}, equippedCannonCard => {
                    RestartAdvisor.Advise();
                    mCannonCards.ForEach(lCannonCard => {
                        lCannonCard.CheckUsageState();
                    });
                });
                x += cannonCardSize.x + GameConstants.SPACE_BETWEEN_STORE_ITEMS;
            }
        }

        #endregion Unity callbacks

        /// <summary>
        /// Set to false while the store is open and back to true from OnDestroy.
        /// </summary>
        private void ChangeCurrencyCounterUpdateStatus(bool updateable) {
            foreach(var diamondCurrencyCounter in mDiamondCurrencyCounters) {
                diamondCurrencyCounter.UpdateAutomatically = updateable;
            }
        }

        private void UpdateCurrencyCounters() {
            foreach(var diamondCurrencyCounter in mDiamondCurrencyCounters) {
                diamondCurrencyCounter.UpdateValue(false);
            }
        }

        /// <summary>
        /// SelectTab must run before the focus step, which reads mSelectedTab.Value.
        /// </summary>
        public override void OnDataPackReceived(object dataPack) {
            PlaceCurrencyCounters();
            VideoRewardManager.SetCanShowVideoReward(true);
            PresentItems();

            _gemsArea.gameObject.SetActive(false);
            _chaptersArea.gameObject.SetActive(false);
            _hatsArea.Initialize();
            _cannonArea.Initialize();

            // A dataPack that is not a StoreDatapack makes this cast throw; a null one makes the
            // property reads below throw.
            var storeDatapack = (StoreDatapack) dataPack;
            mOnClose = storeDatapack.OnClose;

            SelectTab(storeDatapack.StoreTab);

            // Tab buttons always take the positions of the group named after
            // StoreTabsPositions.Paid.
            _tabsPositionSeter.SetPositionsOfGroup(StoreTabsPositions.Paid.ToString());

            if(storeDatapack.HasAliasToFocus) {
                var aliasToFocus = storeDatapack.AliasToFocus;

                MonoBehaviour itemToFocus = null;
                // Cards are searched in the order chapters, gems, hats, cannons, and the first
                // alias match wins.
                var foundChapterCard = mChapterCards.Find(chapterCard => chapterCard.StoreItem.Alias.Equals(aliasToFocus));
                if(foundChapterCard != null) {
                    itemToFocus = foundChapterCard;
                } else {
                    var foundGemCard = mGemCards.Find(gemCard => gemCard.StoreItem.Alias.Equals(aliasToFocus));
                    if(foundGemCard != null) {
                        itemToFocus = foundGemCard;
                    } else {
                        var foundHatCard = mHatCards.Find(hatCard => hatCard.StoreItem.Alias.Equals(aliasToFocus));
                        if(foundHatCard != null) {
                            itemToFocus = foundHatCard;
                        } else {
                            var foundCannonCard = mCannonCards.Find(cannonCard => cannonCard.StoreItem.Alias.Equals(aliasToFocus));
                            if(foundCannonCard != null) {
                                itemToFocus = foundCannonCard;
                            }
                        }
                    }
                }

                if(itemToFocus != null) {
                    // The selected tab picks the area to scroll, not the list that held the match.
                    // For tabs other than Cannons and Hats, nothing scrolls.
                    switch(mSelectedTab.Value) {
                        case StoreTabs.Cannons:
                            _cannonArea.ScrollTo(itemToFocus.transform.localPosition);
                            break;
                        case StoreTabs.Hats:
                            _hatsArea.ScrollTo(itemToFocus.transform.localPosition);
                            break;
                    }
                }
            }
            peldador.MedievalToyWars.Analytics.AnalyticsController.LogEventWithParameters(new OpenedStore(storeDatapack.Intent));
        }

        public override bool OnEscapeKeyDown() {
            Close();
            return true;
        }

        public override void OnBeforeLayerDestroyed() {
            // Removes every card built for the store, across all four lists, before the layer
            // goes.
            mChapterCards.ForEach(chapterCard => {
                chapterCard.Remove();
            });
            mGemCards.ForEach(gemCard => {
                gemCard.Remove();
            });
            mCannonCards.ForEach(cannonCard => {
                cannonCard.Remove();
            });
            mHatCards.ForEach(hatCard => {
                hatCard.Remove();
            });
        }

        /// <summary>
        /// Undoes what Awake and OnStart set up, then raises OnCloseStore for all listeners before
        /// the datapack's own OnClose.
        /// </summary>
        private void OnDestroy() {
            ShoppingManager.OnBuyAndBeforeUse -= ShoppingManagerOnBuy;
            PhysicsPauseManager.Instance.Resume();
            ChangeCurrencyCounterUpdateStatus(true);
            if(OnCloseStore != null) {
                OnCloseStore();
            }
            if(mOnClose != null) {
                mOnClose();
            }
        }

        /// <summary>
        /// The loading indicator is shown now. On the next frame, the view is loaded, layered on
        /// top with the datapack and passed to onBeginToOpenStore. The indicator is removed only
        /// after that callback returns, or right away when onBeginToOpenStore is null.
        /// </summary>
        public static void BeginShowing(StoreDatapack storeDatapack, Action<StoreView> onBeginToOpenStore = null) {
            MiniLoadingView.Show();
            NextFrameScheduler.Schedule(() => {
                var storeView = ViewLoader.Instance.LoadView(ViewsNames.StoreView).GetComponent<StoreView>();
                LayerManager.Instance.AddLayerOnTop(storeView.gameObject, true, storeDatapack, false, false);
                if(onBeginToOpenStore != null) {
                    onBeginToOpenStore(storeView);
                }
                MiniLoadingView.Remove();
            });
        }
    }
}
