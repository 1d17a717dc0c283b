/*
 * A static front over PurchaseManager. Initialize has to run first, because it attaches this
 * class's handlers to the purchase events. BeginPurchasing and BeginRestoringAllPurchases both
 * pass through DoOperation, which opens a waiting popup and starts the operation only when the
 * internet is reachable. The popup shows a connection error if the operation does not start.
 * Result events later rewrite the popup's text and reveal its close button. sCurrentOpenPopupView
 * is the state shared between starting an operation and reporting its result. The price getters
 * return null while offline.
 */
using System;

using peldador.Purchasing;
using peldador.Utils.LayerSystem;
using peldador.Utils;
using peldador.NewToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Views;

namespace peldador.MedievalToyWars
{
	public static class InternalPurchaseManager
	{
		/// <summary>
		/// Set by DoOperation and cleared only by ClosePopupView. CloseBuyOperation touches it only
		/// when it is not null.
		/// </summary>
		static PopupView sCurrentOpenPopupView;



		public static event Action OnClosePopupView;



		public static PurchaseManager.PurchaseStates CurrentPurchaseOperation
		{
			get
			{
				return PurchaseManager.CurrentState;
			}
		}



		public static void Initialize()
		{
			// Calling Initialize twice would attach each handler twice, so every result would be
			// handled twice.
			PurchaseManager.Initialize(new AppStorePurchasePlugin());

			PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
			PurchaseManager.PurchaseFailed += OnPurchaseFailed;
			PurchaseManager.PurchaseCanceled += OnPurchaseCanceled;
			PurchaseManager.PurchasesRestored += OnPurchasesRestored;
		}
		static void OnPurchasesRestored(bool success)
		{
			// Both outcomes end the restore. The message depends on success.
			CloseBuyOperation(LocalizationManager.GetText("INTERFACE", success ? "PURCHASE_SUCCESSFULLY_RESTORED" : "PURCHASE_FAILED_RESTORED"));
		}
		static void OnPurchaseCanceled(string itemIdentifier)
		{
			CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "PURCHASE_CANCELED_TEXT"));
		}
		static void OnPurchaseFailed(string itemIdentifier)
		{
			CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "PURCHASE_FAILED_TEXT"));
		}
		static void OnPurchaseSuccessful(string itemIdentifier)
		{
			// Every successful purchase, whatever the item, records an in-app purchase and turns
			// ads off.
			if (!SaveManagerAdditions.HasMadeInApp())
			{
				SaveManagerAdditions.SetHasMadeInApp(true);
			}

			if (!SaveManagerAdditions.HasNoAds())
			{
				SaveManagerAdditions.SetHasNoAds(true);
			}

			ShoppingManager.Use(itemIdentifier, false);

			// In any state other than Purchasing, such as Restoring, the item is still applied,
			// but the popup gets no text and no sound plays.
			if (CurrentPurchaseOperation == PurchaseManager.PurchaseStates.Purchasing)
			{
				CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "PURCHASE_SUCCESSFULLY_TEXT"));

				SoundController.PlayBoughtSound();
			}
		}

		public static void BeginPurchasing(string itemIdentifier)
		{
			// The lambda defers the actual call until the popup is shown and reachability has been
			// checked.
			DoOperation(() => PurchaseManager.BeginPurchasing(itemIdentifier), PurchaseManager.PurchaseStates.Purchasing);
		}
		public static void BeginRestoringAllPurchases()
		{
			DoOperation(() => PurchaseManager.BeginRestoringAllPurchases(), PurchaseManager.PurchaseStates.Restoring);
		}

		public static void ClosePopupView()
		{
			if (sCurrentOpenPopupView != null)
			{
				LayerManager.Instance.RemoveLayer(sCurrentOpenPopupView.gameObject);

				sCurrentOpenPopupView = null;
			}
		}
		/// <summary>
		/// Passed to the popup as its close callback and forwards the close to OnClosePopupView
		/// subscribers.
		/// </summary>
		static void PopupViewClosed()
		{
			if (OnClosePopupView != null)
			{
				OnClosePopupView();
			}
		}

		static void CloseBuyOperation(string text)
		{
			if (sCurrentOpenPopupView != null)
			{
				sCurrentOpenPopupView.Text = text;
				sCurrentOpenPopupView.SetCloseButtonVisibility(true);
			}
		}
		static void DoOperation(Func<bool> operation, PurchaseManager.PurchaseStates newPurchaseOperation)
		{
			bool canBuy = false;

			// Each call loads a new popup and overwrites the reference. An earlier popup is then
			// no longer reached by ClosePopupView or CloseBuyOperation.
			sCurrentOpenPopupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView).GetComponent<PopupView>();
			sCurrentOpenPopupView.SetCloseButtonTimeout(10.0f);

			LayerManager.Instance.AddLayerOnTop(sCurrentOpenPopupView.gameObject, true,
				new PopupDatapack(PopupType.Waiting, PopupSizes.Medium,
				LocalizationManager.GetText("INTERFACE", newPurchaseOperation == PurchaseManager.PurchaseStates.Purchasing ? "BUYING_TEXT" : "RESTORING_PURCHASES_TEXT"),
				PopupViewClosed)
			);

            // When offline the operation never runs, canBuy stays false and the connection error
            // is shown. A false return from an operation that did run ends the same way.
            if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
			{
				canBuy = operation();
			}

			if (!canBuy)
			{
				CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "CONNECTION_ERROR_TEXT"));
			}
		}

		/// <summary>
		/// Null means either no connection or whatever PurchaseManager returns for an unknown item.
		/// </summary>
		public static decimal? GetItemPrice(string itemIdentifier)
		{
			decimal? price = null;

		    if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
			{
				price = PurchaseManager.GetItemPrice(itemIdentifier);
			}

			return price;
		}
		public static string GetItemPriceCurrencySymbol(string itemIdentifier)
		{
			string priceCurrencySymbol = null;

            if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
			{
				priceCurrencySymbol = PurchaseManager.GetItemPriceCurrencySymbol(itemIdentifier);
			}

			return priceCurrencySymbol;
		}
		public static string GetLocalizedItemPrice (string itemIdentifier)
		{
            string localizedPrice = null;

            if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
			{
				localizedPrice = PurchaseManager.GetLocalizedItemPrice(itemIdentifier);
			}

            return localizedPrice;
		}
	}
}
