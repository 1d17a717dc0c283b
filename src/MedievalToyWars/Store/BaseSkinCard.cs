/*
 * Drives a pooled store card for one skin item. It shows the name and sprite, and picks a price
 * layout from whether the item has a gem price, a non-gem currency price, both or neither. It then
 * switches between selling, unlocked, equipped and unlock-progress states. InitializeInternal must
 * run before RegisterInputs and ShowInternal, because both read the price flags and button names
 * it sets. Buttons are bound by name on an input receiver. A confirmed gem purchase, a real-money
 * purchase reported through PurchaseManager, or the equip button all lead to UseSkin, which equips
 * the skin, recomputes the state and calls the caller's callbacks.
 */
using System;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Store;
using peldador.Purchasing;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using UnityEngine;
using IBuyableItem = peldador.NewToyWars.Store.IBuyableItem;

namespace peldador.MedievalToyWars.Store
{
	public abstract class BaseSkinCard<TStoreItem, TDurableGood> : BasePoolableStoreItemView<TStoreItem> where TStoreItem : SkinStoreItem where TDurableGood : DurableGood
	{
		/// <summary>
		/// The name formats give each button a name made of the card type and the skin alias,
		/// because RegisterInputs binds actions by button name. For example, CannonCard with alias
		/// Red gives BuyWithGems_CannonCardRed.
		/// </summary>
		private const string BUY_WITH_GEMS_BUTTON_NAME_FORMAT = "BuyWithGems_{0}";
		private const string UNLOCK_ALL_TEXT_KEY_FORMAT = "FETCH_ALL_{0}_TEXT";
		private const string BUY_WITH_REAL_PRICE_NAME_FORMAT = "BuyWithRealPrice_{0}";
		private const string EQUIP_BUTTON_NAME_FORMAT = "Equip_{0}";
		private const string OPEN_STORE_BUTTON_NAME_FORMAT = "OpenStore_{0}";

		[SerializeField]
		private tk2dTextMesh _skinNameTextMesh;
		[SerializeField]
		private tk2dBaseSprite _skinSprite;
		[SerializeField]
		private tk2dBaseSprite _chapterCoinSprite;
		[SerializeField]
		private tk2dTextMesh _chapterCoinQuantityText;
		[SerializeField]
		private tk2dTextMesh _gemsQuantityText;
		[SerializeField]
		private tk2dBaseSprite _coinContainer;
		[SerializeField]
		private GameObject _buyWithGemsButton;
		[SerializeField]
		private GameObject _buyWithRealPriceButton;
		[SerializeField]
		private tk2dTextMesh _unlockAllText;
		[SerializeField]
		private tk2dTextMesh _remainingText;
		[SerializeField]
		private tk2dTextMesh _realPriceText;
		[SerializeField]
		private GameObject _equipButton;
		[SerializeField]
		private GameObject _openStoreButton;
		[SerializeField]
		private GameObject _equippedBackground;

		/// <summary>
		/// Layout groups: InitializeInternal chooses which of the three buy sessions is visible,
		/// while Mode and CheckUsageState choose among the selling, bought, unlocked and
		/// mobile-only groups.
		/// </summary>
		[SerializeField]
		private GameObject _buySession;
		[SerializeField]
		private GameObject _buyWithInGameCoinsSession;
		[SerializeField]
		private GameObject _buyWithRealCoinsSession;
		[SerializeField]
		private GameObject _unlockWithProgressSession;
		[SerializeField]
		private GameObject _boughtSession;
		[SerializeField]
		private GameObject _unlockedSession;
		[SerializeField]
		private GameObject _mobileOnlySession;

		/// <summary>
		/// Text wrappers and their templates are built once in Awake and reused by
		/// UpdateExternPrices each time prices are refreshed.
		/// </summary>
		private ITextMesh mDiamondPriceTextMesh;
		private ITextMesh mNonDiamondPriceTextMesh;
		private ITextMesh mRemainingNonDiamondTextMesh;
		private ITextMesh mRealPriceTextMesh;
		private TextMeshFormatTemplate mDiamondPriceTemplate;
		private TextMeshFormatTemplate mNonDiamondPriceTemplate;
		private TextMeshFormatTemplate mRemainingNonDiamondTemplate;
		private TextMeshFormatTemplate mRealPriceTemplate;
		private TextMeshFormatTemplate mNoConnectionTemplate;

		/// <summary>
		/// The flags are set by InitializeInternal from the store alias; mIsDeactivated is true
		/// only for a buyable item with neither a gem price nor a non-gem price.
		/// </summary>
		private bool _mIsShowingUnlockMode;
		private SkinCardMode _mSkinCardMode;
		private bool mHasNonGemPrice;
		private bool mHasDiamondPrice;
		private bool mIsDeactivated;

		private Action<BaseSkinCard<TStoreItem, TDurableGood>> mOnBuyAction;
		private Action<BaseSkinCard<TStoreItem, TDurableGood>> mOnEquipAction;

		/// <summary>
		/// Setting this recomputes the state at once; it only changes what is shown when the item
		/// is neither deactivated nor still on sale.
		/// </summary>
		public bool IsShowingUnlockMode
		{
			get
			{
				return _mIsShowingUnlockMode;
			}
			set
			{
				_mIsShowingUnlockMode = value;
				CheckUsageState();
			}
		}

		/// <summary>
		/// True when any parent has a StoreView; its negation is passed to the gem purchase call.
		/// </summary>
		private bool IsInStore
		{
			get
			{
				var storeView = GetComponentInParent<StoreView>();
				return storeView != null;
			}
		}

		/// <summary>
		/// Non-buyable items never count as selling; a buyable item stays on sale until its durable
		/// good, found by store alias, is marked as bought.
		/// </summary>
		private bool IsSelling
		{
			get
			{
				var buyable = StoreItem as IBuyableItem;
				if (buyable != null)
				{
					var durable = ShoppingManager.SearchBuyableGood<TDurableGood>(buyable.StoreAlias);
					return !ShoppingManager.IsDurableGoodBuyed(durable);
				}
				return false;
			}
		}

		/// <summary>
		/// Each mode turns on its own groups and turns off the rest; for example, Equipped shows
		/// the bought session and the equipped background but hides the equip button and the buy
		/// session.
		/// </summary>
		private SkinCardMode Mode
		{
			get
			{
				return _mSkinCardMode;
			}
			set
			{
				_mSkinCardMode = value;
				_buySession.SetActive(value == SkinCardMode.Selling);
				_boughtSession.SetActive(value == SkinCardMode.Unlocked || value == SkinCardMode.Equipped);
				_equipButton.SetActive(value == SkinCardMode.Unlocked);
				_equippedBackground.SetActive(value == SkinCardMode.Equipped);
				_unlockedSession.SetActive(value == SkinCardMode.UnlockedShowingCoins);
			}
		}

		private IBuyableItem BuyableItem
		{
			get
			{
				return StoreItem as IBuyableItem;
			}
		}

		protected abstract string BuyingConfirmationLocalizedKey
		{
			get;
		}

		protected abstract StoreTabs StoreTabToOpen
		{
			get;
		}

		protected override void Awake()
		{
			base.Awake();

			mDiamondPriceTextMesh = new Tk2dTextMeshContainer(_gemsQuantityText);
			mDiamondPriceTemplate = TextMeshFormatter.GetTemplate(mDiamondPriceTextMesh);

			mNonDiamondPriceTextMesh = new Tk2dTextMeshContainer(_chapterCoinQuantityText);
			mNonDiamondPriceTemplate = TextMeshFormatter.GetTemplate(mNonDiamondPriceTextMesh);

			mRemainingNonDiamondTextMesh = new Tk2dTextMeshContainer(_remainingText);
			mRemainingNonDiamondTemplate = TextMeshFormatter.GetTemplate(mRemainingNonDiamondTextMesh);

			mRealPriceTextMesh = new Tk2dTextMeshContainer(_realPriceText);
			mRealPriceTemplate = TextMeshFormatter.GetTemplate(mRealPriceTextMesh);
			// The real-price and no-connection templates both come from the same real-price mesh
			// and differ only in allowing one line or two.
			mRealPriceTemplate.NumberOfLines = 1;
			mNoConnectionTemplate = TextMeshFormatter.GetTemplate(mRealPriceTextMesh);
			mNoConnectionTemplate.NumberOfLines = 2;
		}

		/// <summary>
		/// StoreItem.UseSkin reports whether equipping happened; only then is the card state
		/// recomputed, the callback told and the equip sound played.
		/// </summary>
		private void UseSkin(Action<BaseSkinCard<TStoreItem, TDurableGood>> onEquipAction)
		{
			bool hasBeenUsed = StoreItem.UseSkin();
			if (hasBeenUsed)
			{
				CheckUsageState();
                if (onEquipAction != null)
                {
                    onEquipAction(this);
                }
                SoundController.PlayEquipSound(StoreItem);
            }
        }

        /// <summary>
        /// States are checked in priority order: deactivated, still selling, unlock display,
        /// equipped when the used skin name equals this alias, otherwise unlocked. The deactivated
        /// branch hides the groups by hand because Mode has no value for it.
        /// </summary>
        public void CheckUsageState()
		{
			_mobileOnlySession.SetActive(mIsDeactivated);
			if (mIsDeactivated)
			{
				_buySession.SetActive(false);
				_boughtSession.SetActive(false);
				_equipButton.SetActive(false);
				_equippedBackground.SetActive(false);
				_unlockedSession.SetActive(false);
			}
			else if (IsSelling)
			{
				Mode = SkinCardMode.Selling;
			}
			else if (IsShowingUnlockMode)
			{
				Mode = SkinCardMode.UnlockedShowingCoins;
			}
			else if (StoreItem.UsedSkinName.Equals(StoreItem.Alias))
			{
				Mode = SkinCardMode.Equipped;
			}
			else
			{
				Mode = SkinCardMode.Unlocked;
			}
		}

		/// <summary>
		/// Must run before ShowInternal and RegisterInputs; mIsDeactivated is assigned only at the
		/// end, once both price flags are known.
		/// </summary>
		protected override void InitializeInternal(TStoreItem storeItem)
		{
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_skinNameTextMesh), StoreItem.Name.ToUpperInvariant());
			_skinSprite.spriteId = storeItem.SpriteId;

			string skinAlias = storeItem.Alias;
			string typeName = GetType().Name;
			_buyWithGemsButton.name = string.Format(BUY_WITH_GEMS_BUTTON_NAME_FORMAT, typeName + skinAlias);
			_buyWithRealPriceButton.name = string.Format(BUY_WITH_REAL_PRICE_NAME_FORMAT, typeName + skinAlias);
			_equipButton.name = string.Format(EQUIP_BUTTON_NAME_FORMAT, typeName + skinAlias);
			_openStoreButton.name = string.Format(OPEN_STORE_BUTTON_NAME_FORMAT, typeName + skinAlias);

			// Non-buyable items skip all price setup, keep both price flags as they were and are
			// never deactivated.
			var buyableItem = BuyableItem;
			if (buyableItem != null)
			{
				var alias = buyableItem.StoreAlias;
				string nonDiamondPriceCurrencyAlias = null;

				mHasDiamondPrice = ShoppingManagerExtensions.HasPriceInDiamonds(alias);
				mHasNonGemPrice = ShoppingManagerExtensions.HasNonGemPrice(alias);
				if (mHasNonGemPrice)
				{
					var price = ShoppingManagerExtensions.GetNonGemPrice(alias);
					nonDiamondPriceCurrencyAlias = price.CurrencyAlias;
					string iconAlias = nonDiamondPriceCurrencyAlias.GetIconAlias();
					_chapterCoinSprite.SetSprite(iconAlias);
					_chapterCoinQuantityText.color = nonDiamondPriceCurrencyAlias.GetCurrency().GetTextColor();
				}
				_coinContainer.gameObject.SetActive(mHasNonGemPrice);

				_buyWithGemsButton.gameObject.SetActive(mHasDiamondPrice);

				// Layout by price: with both prices, the in-game coin session shows with the coins
				// and the gem button; with a gem price only, the same session shows but the gem
				// button is centred at x 0; with a non-gem price only, the coin container moves
				// into the progress session and its unlock-all text is shown; with neither, the
				// real-money session shows.
				bool hasFullPrice = mHasNonGemPrice && mHasDiamondPrice;

				_buyWithInGameCoinsSession.SetActive(mHasDiamondPrice);
				_buyWithRealCoinsSession.SetActive(!mHasDiamondPrice && !mHasNonGemPrice);
				_unlockWithProgressSession.SetActive(!hasFullPrice && mHasNonGemPrice);
				if (!hasFullPrice)
				{
					if (mHasDiamondPrice)
					{
						_buyWithGemsButton.transform.localPosition = new Vector3(0f, _buyWithGemsButton.transform.localPosition.y, _buyWithGemsButton.transform.localPosition.z);
					}
					else if (mHasNonGemPrice)
					{
						_coinContainer.transform.parent = _unlockWithProgressSession.transform;

						// The key is built from the upper-cased currency alias; for example, alias
						// gold gives FETCH_ALL_GOLD_TEXT.
						string textKey = string.Format(UNLOCK_ALL_TEXT_KEY_FORMAT, nonDiamondPriceCurrencyAlias.ToUpperInvariant());
						string unlockAllText = LocalizationManager.GetText("INTERFACE", textKey);
						TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_unlockAllText), unlockAllText.ToUpperInvariant());
					}
				}
			}

			mIsDeactivated = buyableItem != null && (!mHasDiamondPrice && !mHasNonGemPrice);
		}

		/// <summary>
		/// Refreshes the shown amounts from the shopping data, using the flags from
		/// InitializeInternal. Mathf.RoundToInt rounds halves to even, so 12.5 shows as 12 and 12.6
		/// as 13.
		/// </summary>
		public override void UpdateExternPrices()
		{
			var buyableItem = BuyableItem;
			if (buyableItem != null)
			{
				var alias = buyableItem.StoreAlias;
				string nonDiamondPriceCurrencyAlias = null;
				if (mHasDiamondPrice)
				{
					var diamondPrice = ShoppingManagerExtensions.GetPriceInDiamonds(alias);
					int roundedDiamondAmount = Mathf.RoundToInt(diamondPrice.Amount);
					TextMeshFormatter.FormatTextMeshFollowingTemplate(mDiamondPriceTextMesh, roundedDiamondAmount.ToString(), mDiamondPriceTemplate);
				}

				if (mHasNonGemPrice)
				{
					var price = ShoppingManagerExtensions.GetNonGemPrice(alias);
					nonDiamondPriceCurrencyAlias = price.CurrencyAlias;
					int roundedPriceAmount = Mathf.RoundToInt(price.Amount);
					string priceText = roundedPriceAmount.ToString();
					TextMeshFormatter.FormatTextMeshFollowingTemplate(mNonDiamondPriceTextMesh, priceText, mNonDiamondPriceTemplate);
				}

				bool hasFullPrice = mHasNonGemPrice && mHasDiamondPrice;

				// The progress counter is shown only for items with a non-gem price and no gem
				// price; it gives the player's amount over the currency limit, so 3 of 10 reads
				// 3/10.
				if (!hasFullPrice && mHasNonGemPrice)
				{
					var currency = CurrencyManager.Instance.GetCurrency<ChapterCurrencyType>(nonDiamondPriceCurrencyAlias);
					string remainingText = string.Format("{0}/{1}", currency.GetValue(), currency.Limit);
					TextMeshFormatter.FormatTextMeshFollowingTemplate(mRemainingNonDiamondTextMesh, remainingText, mRemainingNonDiamondTemplate);
				}
			}
		}

		/// <summary>
		/// Real-money items listen for purchase completion here; OnDestroy removes the handler
		/// under the same condition.
		/// </summary>
		protected override void ShowInternal()
		{
			CheckUsageState();
			if (BuyableItem != null && !mHasDiamondPrice && !mHasNonGemPrice)
			{
				PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
			}
		}

		/// <summary>
		/// Purchases of other items are ignored by comparing the identifier with this item's store
		/// alias.
		/// </summary>
		private void OnPurchaseSuccessful(string itemIdentifier)
		{
			if (itemIdentifier.Equals(BuyableItem.StoreAlias))
			{
				OnBuy();
			}
		}

		/// <summary>
		/// The buy callback runs before the skin is equipped, so it sees the card before UseSkin
		/// changes its state.
		/// </summary>
		private void OnBuy()
		{
			if (mOnBuyAction != null)
			{
				mOnBuyAction(this);
			}
			UseSkin(mOnEquipAction);
		}

		/// <summary>
		/// Needs InitializeInternal first, since it reads the button names and the gem price flag.
		/// Each button gets an empty press handler and acts in the second handler. The buy and
		/// equip callbacks are stored for OnBuy, which the purchase paths reach later.
		/// </summary>
		public void RegisterInputs(IInputReceivable inputReceivable, Action<BaseSkinCard<TStoreItem, TDurableGood>> onBuyAction, Action<BaseSkinCard<TStoreItem, TDurableGood>> onEquipAction, Action<BaseSkinCard<TStoreItem, TDurableGood>> onBeginOpeningStoreAction = null, Action<StoreView> onStoreOpenedAction = null)
		{
			mOnBuyAction = onBuyAction;
			mOnEquipAction = onEquipAction;

			if (mHasDiamondPrice)
			{
				inputReceivable.RegisterButtonAction(_buyWithGemsButton.name, (GameObject gameobject) =>
				{
				}, (GameObject gameobject) =>
				{
					// The popup asks for confirmation. NO only closes it; YES tries the gem
					// purchase, with OnBuy on success and the default cannot-buy message on
					// failure, and then closes it.
					var popupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
					LayerManager.Instance.AddLayerOnTop(popupView, true,
						new PopupDatapack(PopupType.TwoButtons,
							PopupSizes.Medium,
							string.Format(LocalizationManager.GetText("INTERFACE", BuyingConfirmationLocalizedKey), StoreItem.Name),
							new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "NO_TEXT").ToUpperInvariant(),
								() =>
								{
									LayerManager.Instance.RemoveLayer(popupView, false, true);
								}, true),
							new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "YES_TEXT").ToUpperInvariant(),
								() =>
								{
									ShoppingManagerExtensions.TryBuyItWithDiamonds(GetComponentInParent<IInputReceivable>(), BuyableItem.StoreAlias, true, !IsInStore, OnBuy, ShoppingManagerExtensions.ShowDefaultCantBuyMessage, null);
									LayerManager.Instance.RemoveLayer(popupView, false, true);
								}, false)), false, false);
				});
			}
			if (BuyableItem != null && !mHasDiamondPrice && !mHasNonGemPrice)
			{
				inputReceivable.RegisterButtonAction(_buyWithRealPriceButton.name, (GameObject gameobject) =>
				{
				}, (GameObject gameobject) =>
				{
					// Completion arrives through PurchaseManager.PurchaseSuccessful and is handled
					// by OnPurchaseSuccessful.
					InternalPurchaseManager.BeginPurchasing(BuyableItem.StoreAlias);
				});
			}

			inputReceivable.RegisterButtonAction(_equipButton.name, (GameObject gameobject) =>
			{
			}, (GameObject gameobject) =>
			{
				UseSkin(onEquipAction);
			});

			inputReceivable.RegisterButtonAction(_openStoreButton.name, (GameObject gameobject) =>
			{
			}, (GameObject gameobject) =>
			{
				// onBeginOpeningStoreAction runs as soon as BeginShowing returns, while
				// onStoreOpenedAction waits for the store view callback.
				StoreView.BeginShowing(new StoreDatapack(StoreTabToOpen, OpenStoreIntent.FromUnlockedItem, StoreItem.Alias, null), (storeView) =>
				{
					if (onStoreOpenedAction != null)
					{
						onStoreOpenedAction(storeView);
					}
				});
				if (onBeginOpeningStoreAction != null)
				{
					onBeginOpeningStoreAction(this);
				}
			});
		}

		protected override void OnDestroy()
		{
			if (BuyableItem != null && !mHasDiamondPrice && !mHasNonGemPrice)
			{
				PurchaseManager.PurchaseSuccessful -= OnPurchaseSuccessful;
			}
		}
	}
}
