using System;

namespace peldador.Purchasing
{
	/// <summary>
	/// Static front for the store plugin: starts purchases and restores, answers prices, and passes
	/// the plugin's results on as events. Initialize must run before anything else.
	/// </summary>
	public static class PurchaseManager
	{
		/// <summary>
		/// The operation waiting for the store's answer; Idle when none is.
		/// </summary>
		public enum PurchaseStates
		{
			Idle,
			Purchasing,
			Restoring
		}

		static BasePurchasePlugin sPlugin;

		/// <summary>
		/// Raised for each item the store grants, bought now or restored. While it runs,
		/// CurrentState still tells which operation it answers.
		/// </summary>
		public static event PurchaseItemHandler PurchaseSuccessful;
		public static event PurchaseItemHandler PurchaseFailed;
		public static event PurchaseItemHandler PurchaseCanceled;
		/// <summary>
		/// Raised once a restore ends, after the PurchaseSuccessful of every restored item.
		/// </summary>
		public static event PurchaseRestoreHandler PurchasesRestored;

		public static PurchaseStates CurrentState { get; private set; }

		/// <summary>
		/// Takes the plugin that talks to the store, hands it the result handlers and starts it.
		/// </summary>
		public static void Initialize(BasePurchasePlugin plugin)
		{
			sPlugin = plugin;
			CurrentState = PurchaseStates.Idle;

			sPlugin.InitializeHandlers(null, OnPurchaseSuccessful, OnPurchaseFailed, OnPurchaseCanceled, OnPurchasesRestored);
			sPlugin.Initialize();
		}

		/// <summary>
		/// False when the store could not start the purchase; the result arrives later through the
		/// events otherwise.
		/// </summary>
		public static bool BeginPurchasing(string itemIdentifier)
		{
			// The state is set first, as a store may answer before BeginPurchasing returns.
			return BeginOperation(() => sPlugin.BeginPurchasing(itemIdentifier), PurchaseStates.Purchasing);
		}

		public static bool BeginRestoringAllPurchases()
		{
			return BeginOperation(sPlugin.BeginRestoringAllPurchases, PurchaseStates.Restoring);
		}

		/// <summary>
		/// The price as the store shows it, currency included; null when the store does not know it.
		/// </summary>
		public static string GetLocalizedItemPrice(string itemIdentifier)
		{
			return sPlugin.GetLocalizedItemPrice(itemIdentifier);
		}

		public static string GetItemPriceCurrencySymbol(string itemIdentifier)
		{
			return sPlugin.GetItemPriceCurrencySymbol(itemIdentifier);
		}

		public static decimal? GetItemPrice(string itemIdentifier)
		{
			return sPlugin.GetItemPrice(itemIdentifier);
		}

		static bool BeginOperation(Func<bool> operation, PurchaseStates state)
		{
			CurrentState = state;

			bool started = operation();
			if (!started)
			{
				CurrentState = PurchaseStates.Idle;
			}

			return started;
		}

		static void OnPurchaseSuccessful(string itemIdentifier)
		{
			if (PurchaseSuccessful != null)
			{
				PurchaseSuccessful(itemIdentifier);
			}

			// A restore goes on until the plugin reports its end.
			if (CurrentState == PurchaseStates.Purchasing)
			{
				CurrentState = PurchaseStates.Idle;
			}
		}
		static void OnPurchaseFailed(string itemIdentifier)
		{
			if (PurchaseFailed != null)
			{
				PurchaseFailed(itemIdentifier);
			}

			CurrentState = PurchaseStates.Idle;
		}
		static void OnPurchaseCanceled(string itemIdentifier)
		{
			if (PurchaseCanceled != null)
			{
				PurchaseCanceled(itemIdentifier);
			}

			CurrentState = PurchaseStates.Idle;
		}
		static void OnPurchasesRestored(bool success)
		{
			if (PurchasesRestored != null)
			{
				PurchasesRestored(success);
			}

			CurrentState = PurchaseStates.Idle;
		}
	}
}
