using System;
using System.Linq;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Store;
using peldador.NewToyWars.Views;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
	/// <summary>
	/// The Map scene's view: the flags and the map elements (mines, gates) under its scrolling
	/// root. As GameplayView does with the HUD, it takes the map's input itself and puts the map's
	/// GUI (GuiMapView) on top of it. Its start plays the map music, follows the first session for
	/// the analytics, and queues the King's introduction on the first visit and a sale after the
	/// other messages.
	/// </summary>
	public class MapView : BaseMapView
	{
		private const string INTRODUCTION_LOCALIZED_SESSION = "KING";
		private const string INTRODUCTION_LOCALIZED_KEY = "FIRST_INTRODUCTION";

		/// <summary>
		/// Moved to focus a point of the map; the flags and the map elements are under it.
		/// </summary>
		[SerializeField]
		private ScrollingArea _rootScrollingArea;

		/// <summary>
		/// The positions the scrolling root may take when focused.
		/// </summary>
		[SerializeField]
		private Bounds _boundsOfMap;

		private GameObject mGuiMapViewLayer;

		protected override ScrollingArea RootScrollingArea
		{
			get { return _rootScrollingArea; }
		}

		protected override Bounds BoundsOfMap
		{
			get { return _boundsOfMap; }
		}

		protected override void Awake()
		{
			base.Awake();

			// Loaded here but only added in OnStart, as the level's HUD is.
			mGuiMapViewLayer = ViewLoader.Instance.LoadView(ViewsNames.GuiMapView);
		}

		/// <summary>
		/// The messages are queued before the base start, which delivers them after the pending
		/// animations.
		/// </summary>
		public override void OnStart()
		{
			SoundController.PlayMapMusic();

			LayerManager.Instance.RegisterInputReceivableOnTop(this, false);
			LayerManager.Instance.AddLayerOnTop(mGuiMapViewLayer, false, null, false, false);

			if (!SaveManagerAdditions.BroadcastedFirstSessionClosedTheGameOrOpenedLevel())
			{
				FirstSessionClosedTheGameOrOpenedFirstLevelListener.Create();
			}

			MapMessageCentral messageCentral = MapMessageCentral.Instance;
			if (!SaveManagerAdditions.ShowedIntroduction())
			{
				SaveManagerAdditions.SetShowedIntroduction(true);
				messageCentral.Add(new SimpleMessage(INTRODUCTION_LOCALIZED_SESSION, INTRODUCTION_LOCALIZED_KEY));
			}
			// A sale queued by a visit left before its messages were delivered still waits.
			if (!messageCentral.ContainsAny(message => message is SaleMessage))
			{
				messageCentral.Add(new SaleMessage());
			}

			base.OnStart();
		}

		protected override void OnLevelShortcutClicked(LevelShortcut levelShortcut)
		{
			SoundController.PlayFlagClick();
			base.OnLevelShortcutClicked(levelShortcut);
		}

		/// <summary>
		/// The level's GameplayView sets itself up (its input, the HUD and the dynamic layer) when
		/// it starts, as it does on a retry, which passes no action: from the map only the game's
		/// start is heard.
		/// </summary>
		protected override void OnAfterLoadingLevel()
		{
			SoundController.PlayGameStart();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			LayerManager.Instance.UnregisterInputReceivable(this);
		}

		/// <summary>
		/// Offers a hat or, failing that, a cannon on sale (SaleManager): the first buyable one in
		/// the store's order that can be offered. Sales stay off until a first durable purchase, and
		/// so does the message.
		/// </summary>
		private class SaleMessage : BaseMessage
		{
			public override bool NeedsToDeliver
			{
				get { return SaveManagerAdditions.CanShowSales(); }
			}

			/// <summary>
			/// Returns whether a sale is shown; the pipeline then waits until it closes.
			/// </summary>
			public override bool Deliver(Action dropHangUpAction)
			{
				return StoreConfiguration.HATS_ITEMS.Values.Cast<SkinStoreItem>()
					.Concat(StoreConfiguration.CANNONS_ITEMS.Values.Cast<SkinStoreItem>())
					.Where(skinStoreItem => skinStoreItem is IBuyableItem)
					.Any(skinStoreItem => SaleManager.TryToShowSale(skinStoreItem, dropHangUpAction));
			}
		}
	}
}
