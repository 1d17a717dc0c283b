namespace peldador.MedievalToyWars.Messaging
{
	using System;
	using peldador.NewToyWars.Messaging;
	using peldador.MedievalToyWars.Analytics;
	using peldador.MedievalToyWars.Analytics.Events;
	using peldador.MedievalToyWars.Skins;
	using peldador.MedievalToyWars.Store;
	using peldador.MedievalToyWars.Views;
	using UnityEngine;
	using peldador.Utils.LayerSystem;

	/// <summary>
	/// This message signals that a skin was unlocked. It opens the SkinUnlockView with it's respective SkinUnlockDatapack
	/// The store can also be opened from that view; the report tells whether the unlocked skin was equipped there.
	/// </summary>
	public class ReportSkinUnlockMessage<TSkinStoreItem> : BaseMessage where TSkinStoreItem : SkinStoreItem
	{
		// This action is an automated process that depends upon the view's callbacks firings.
		private Action mDropHangUpAction;
		private string mSkinAlias;
		// This flag will be used to evaluate wether the user opened the Store and equipped the skin
		private bool mOpenedStoreAndEquippedSkin;

		/// <summary>
		/// Creates a report skin unlock message using the specific Alias of the unlocked skin
		/// </summary>
		public ReportSkinUnlockMessage(string skinAlias)
		{
			mSkinAlias = skinAlias;
			mOpenedStoreAndEquippedSkin = false;
		}

		/// <summary>
		/// Always returns true. The pipeline stays held until mDropHangUpAction runs: on a view
		/// close without the store, or when the store closes.
		/// </summary>
		public override bool Deliver(Action dropHangUpAction)
		{
			mDropHangUpAction = dropHangUpAction;

			// Both view events are hooked before the layer is added, and each handler unhooks
			// itself when it fires.
			SkinUnlockView skinUnlockView = ViewLoader.Instance.LoadView(ViewsNames.SkinUnlockView).GetComponent<SkinUnlockView>();
			skinUnlockView.OnClose += this.SkinUnlockViewOnClose;
			skinUnlockView.OnStoreOpened += this.SkinUnlockViewOnStoreOpened;

			LayerManager.Instance.AddLayerOnTop(skinUnlockView.gameObject, true, new SkinUnlockDatapack (mSkinAlias, typeof(TSkinStoreItem)), false, false);

			return true;
		}

		// We add listeners so the final callbacks can be evaluated
		private void SkinUnlockViewOnStoreOpened(SkinUnlockView skinUnlockView, StoreView storeView)
		{
			// These are static events, so the handlers must unsubscribe themselves. On the store
			// path, the pipeline is released only by StoreViewOnCloseStore.
			StoreView.OnCloseStore += this.StoreViewOnCloseStore;
			SkinCentral.OnSkinEquip += this.OnSkinEquip;
		}

		// This callback uses the SkinCentral's equip mechanism to evaluate wether the unlocked skin was equipped on the store view
		private void OnSkinEquip(string skinAlias)
		{
			// Unsubscribes on the first equip of any skin. A later equip of the unlocked skin in
			// the same visit is then not reported as equipped.
			SkinCentral.OnSkinEquip -= this.OnSkinEquip;
			if (skinAlias.Equals(mSkinAlias))
			{
				mOpenedStoreAndEquippedSkin = true;
				this.ReportUnlockedHatOrCannonEvent(true, true);
			}
		}

		// This callback reports that the unlocked skin was not equipped when the store closes without it
		private void StoreViewOnCloseStore()
		{
			StoreView.OnCloseStore -= this.StoreViewOnCloseStore;
			SkinCentral.OnSkinEquip -= this.OnSkinEquip;
			// When the equip was already reported, the flag prevents a second report for the same
			// store visit.
			if (!mOpenedStoreAndEquippedSkin)
			{
				this.ReportUnlockedHatOrCannonEvent(true, false);
			}
			mDropHangUpAction();
		}

		// This callback reports the unlock when the view is closed without going to the store
		private void SkinUnlockViewOnClose(SkinUnlockView skinUnlockView, bool wentToTheStore)
		{
			skinUnlockView.OnClose -= this.SkinUnlockViewOnClose;

			// When wentToTheStore is true, the store-close handler reports and releases instead.
			// Doing it here as well would release the pipeline twice.
			if (!wentToTheStore)
			{
				// equippedIt stays null because the store was never opened.
				ReportUnlockedHatOrCannonEvent(false);
				mDropHangUpAction();
			}
		}

		/// <summary>
		/// Reports the unlocked hat or cannon event.
		/// </summary>
		/// <param name="wentToTheStore">If set to <c>true</c> went to the store.</param>
		/// <param name="equippedIt">If set to <c>true</c> equipped it.</param>
		private void ReportUnlockedHatOrCannonEvent(bool wentToTheStore, bool? equippedIt = null)
		{
			AnalyticsController.LogEventWithParameters(new UnlockedHatOrCannon(wentToTheStore, equippedIt));
		}
	}
}
