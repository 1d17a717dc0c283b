// Stand-in for the app store, the platform's in-app purchase service that a BasePurchasePlugin talks to. Nobody can
// pay here, so the store answers unpaid: a purchase waits for its answer until the next frame and then fails, and a
// restore finds nothing bought. Only a test's own call, ApprovePendingPurchase, pays for the purchase that waits.
// The store lists no products, so it knows no prices. Nothing leaves the machine.
using System;
using peldador.Purchasing;
using UnityEngine;

public class AppStorePurchasePlugin : BasePurchasePlugin {
	// The store made last, the one the game talks to; a test approves its purchase through it.
	public static AppStorePurchasePlugin Current { get; private set; }

	// The item whose purchase waits for the store's answer; null when none does.
	public string PendingPurchase { get; private set; }

	public AppStorePurchasePlugin() {
		Current = this;
	}

	public override void Initialize() {
		if (InitializeHandler != null) {
			InitializeHandler(true);
		}
	}

	// One purchase at a time: another one is refused while the first waits.
	public override bool BeginPurchasing(string itemIdentifier) {
		if (PendingPurchase != null) {
			return false;
		}
		PendingPurchase = itemIdentifier;
		AppStoreAnswer.Send(() => {
			if (PendingPurchase == itemIdentifier) {
				PendingPurchase = null;
				Debug.Log("App store: the purchase of " + itemIdentifier + " was not paid");
				if (PurchaseFailedHandler != null) {
					PurchaseFailedHandler(itemIdentifier);
				}
			}
		});
		return true;
	}

	// Pays for the waiting purchase, as a player would in the store's own dialog: the store answers that it
	// succeeded. False when no purchase waits.
	public bool ApprovePendingPurchase() {
		string itemIdentifier = PendingPurchase;
		if (itemIdentifier == null) {
			return false;
		}
		PendingPurchase = null;
		Debug.Log("App store: the purchase of " + itemIdentifier + " was paid");
		if (PurchaseSuccessfulHandler != null) {
			PurchaseSuccessfulHandler(itemIdentifier);
		}
		return true;
	}

	// Nothing was ever bought through this store, so the restore ends on the next frame having restored nothing.
	public override bool BeginRestoringAllPurchases() {
		AppStoreAnswer.Send(() => {
			if (PurchaseRestoreHandler != null) {
				PurchaseRestoreHandler(true);
			}
		});
		return true;
	}

	public override string GetLocalizedItemPrice(string itemIdentifier) {
		return null;
	}

	public override string GetItemPriceCurrencySymbol(string itemIdentifier) {
		return null;
	}

	public override decimal? GetItemPrice(string itemIdentifier) {
		return null;
	}

	// The store's answer, delivered on the next frame's Update, as answers come back from the device's store.
	private class AppStoreAnswer : MonoBehaviour {
		private Action mAnswer;

		public static void Send(Action answer) {
			GameObject answerObject = new GameObject("AppStoreAnswer");
			DontDestroyOnLoad(answerObject);
			answerObject.AddComponent<AppStoreAnswer>().mAnswer = answer;
		}

		private void Update() {
			Destroy(gameObject);
			mAnswer();
		}
	}
}
