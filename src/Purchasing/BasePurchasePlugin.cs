/*
 * The base class for store-specific purchase plugins. Subclasses implement initialization,
 * purchasing, restoring and price lookups, and report outcomes through five callbacks. Those
 * callbacks are handed in by InitializeHandlers and exposed to subclasses as protected properties.
 * Until InitializeHandlers runs, every handler property returns null.
 */
using System;
using UnityEngine;

namespace peldador.Purchasing
{
	public abstract class BasePurchasePlugin
	{
		private bool mIsInitialized;
		
		private InitializeHandler _mInitializeHandler;
		private PurchaseItemHandler _mPurchaseSuccessfulHandler;
		private PurchaseItemHandler _mPurchaseFailedHandler;
		private PurchaseItemHandler _mPurchaseCanceledHandler;
		private PurchaseRestoreHandler _mPurchaseRestoreHandler;

		protected BasePurchasePlugin()
		{
		}

	    public abstract void Initialize();
	    public abstract bool BeginPurchasing(string itemIdentifier);
	    public abstract string GetLocalizedItemPrice(string itemIdentifier);
		public abstract string GetItemPriceCurrencySymbol(string itemIdentifier);
		/// <summary>
		/// The nullable return lets a subclass report a price it cannot provide as null.
		/// </summary>
		public abstract Decimal? GetItemPrice(string itemIdentifier);
	    public abstract bool BeginRestoringAllPurchases();

		protected InitializeHandler InitializeHandler
		{
			get
			{
				return _mInitializeHandler;
			}
		}
		
		protected PurchaseItemHandler PurchaseSuccessfulHandler
		{
			get
			{
				return _mPurchaseSuccessfulHandler;
			}
		}
		
		protected PurchaseItemHandler PurchaseFailedHandler
		{
			get
			{
				return _mPurchaseFailedHandler;
			}
		}
		
		protected PurchaseItemHandler PurchaseCanceledHandler
		{
			get
			{
				return _mPurchaseCanceledHandler;
			}
		}
		
		protected PurchaseRestoreHandler PurchaseRestoreHandler
		{
			get
			{
				return _mPurchaseRestoreHandler;
			}
		}
		
		/// <summary>
		/// Handlers are stored as given, nulls included, and calling again replaces all five at
		/// once.
		/// </summary>
		public void InitializeHandlers(InitializeHandler initializeHandler, PurchaseItemHandler purchaseSuccessfulHandler, PurchaseItemHandler purchaseFailedHandler,
			PurchaseItemHandler purchaseCanceledHandler, PurchaseRestoreHandler purchaseRestoreHandler)
		{
			// The flag is set whether or not any handler is non-null.
			mIsInitialized = true;
			
			this._mInitializeHandler = initializeHandler;
			this._mPurchaseSuccessfulHandler = purchaseSuccessfulHandler;
			this._mPurchaseFailedHandler = purchaseFailedHandler;
			this._mPurchaseCanceledHandler = purchaseCanceledHandler;
			this._mPurchaseRestoreHandler = purchaseRestoreHandler;
		}
	}
}
