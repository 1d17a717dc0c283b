/*
 * Drives the map screen's top bar. On Awake it wires button callbacks through
 * RegisterButtonAction, sets which buttons and counters are visible, and moves the diamonds
 * indicator and store button through their anchors. Button presses open the settings view, the
 * store on the hats tab, the review dialog or a web page. The escape key shows an exit
 * confirmation popup on the layer stack rather than quitting at once.
 */
using UnityEngine;
using System;
using peldador.NewToyWars.Finance;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Review;
using peldador.MedievalToyWars.InterfaceElements;

namespace peldador.MedievalToyWars.Views {
	public class GuiMapView : IInputReceivable {

		/// <summary>
		/// Replaces only the x of the diamonds anchor offset; the y from the scene is kept.
		/// </summary>
		private const float X_ANCHOR_FOR_DIAMONDS_INDICATOR = -0.13f;
		private const string TINY_EMPIRE_HOTSITE = "http://hotsite.example";
		
		[SerializeField] private GameObject _settingsButton;
		[SerializeField] private AnchoredPositioningBehaviour _diamondsAnchor;
		[SerializeField] private AnchoredPositioningBehaviour _storeButtonAnchor;
		[SerializeField] private CurrencyCounter _amethystsCurrencyCounter;
		[SerializeField] private CurrencyCounter _diamondsCurrencyCounter;
		[SerializeField] private GameObject _moreDiamondsButton;
		[SerializeField] private GameObject _storeButton;
		[SerializeField] private GameObject _reviewButton;
		[SerializeField] private GameObject _hotsiteButton;
		[SerializeField] private NotificationIcon _reviewNotificationIcon;
		[SerializeField] private GameObject _diamondIcon;
		[SerializeField] private GameObject _cheatButton;
		[SerializeField] private LayerSlice _upperSlice;

		public CurrencyCounter DiamondsCurrencyCounter { get { return _diamondsCurrencyCounter; } }

		private void Awake () {

			// Each registration takes the button's GameObject name and two callbacks; every button
			// here leaves the first callback empty and does its work in the second.
			RegisterButtonAction(_settingsButton.name, gameobject => {}, gameobject => { ShowSettings(); });
			_moreDiamondsButton.SetActive(false);
			RegisterButtonAction(_storeButton.name, gameobject => {}, gameobject => { OpenStore(OpenStoreIntent.FromMapCartButton, StoreTabs.Hats); });
			RegisterButtonAction(_reviewButton.name, gameobject => {}, gameobject => { OpenReview(); });
			// Shown only when all four checks pass, so a platform without review support hides it
			// whatever the save state says.
			_reviewButton.SetActive(ReviewManager.HasReviewMethod && ReviewManager.SupportsReview() && SaveManagerAdditions.NeedsToShowReviewButton() && !SaveManagerAdditions.ShouldNeverOfferReview());
			// Reads the activeSelf set on the line above, so these two lines must stay in this
			// order.
			_reviewNotificationIcon.gameObject.SetActive(_reviewButton.activeSelf && SaveManagerAdditions.NeedsToInstructReviewButton());

			// The cheat button is optional; when present, it is wired to add 1000 diamonds and
			// then hidden.
			if (_cheatButton != null) {
				RegisterButtonAction(_cheatButton.name, gameobject => { }, gameobject => { CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString()).AddValue(1000); });
				_cheatButton.SetActive(false);
			}
			_diamondsAnchor.Offset = new Vector2(X_ANCHOR_FOR_DIAMONDS_INDICATOR, _diamondsAnchor.Offset.y);
			_diamondsAnchor.Commit();
			RegisterButtonAction(_hotsiteButton.name, gameobject => { }, gameobject => { URLOpener.OpenUrl(TINY_EMPIRE_HOTSITE); });
			_amethystsCurrencyCounter.gameObject.SetActive(false);
			// Moves the store button under the upper slice and anchors its top to the top. The y
			// offset is negated, so 0.1 becomes -0.1, and Commit applies the change.
			_storeButton.transform.parent = _upperSlice.transform;
			_storeButtonAnchor.ReferenceAnchorForY = ExternalYAnchor.Top;
			_storeButtonAnchor.InternalAnchorForY = InternalYAnchor.Top;
			_storeButtonAnchor.Offset = new Vector2(_storeButtonAnchor.Offset.x, _storeButtonAnchor.Offset.y * -1);
			_storeButtonAnchor.Commit();

		}

		public override void OnStart() { }

		private void ShowSettings () {
			GameObject settingsView = ViewLoader.Instance.LoadView(ViewsNames.SettingsView);
			LayerManager.Instance.AddLayerOnTop(settingsView, true);
		}

		private void OpenStore (OpenStoreIntent openStoreIntent, StoreTabs tab) { StoreView.BeginShowing(new StoreDatapack(tab, openStoreIntent)); }

		private void OpenReview () {
			
			// Only the first press clears the instruct flag and hides the notification icon; later
			// presses skip this block.
			if(SaveManagerAdditions.NeedsToInstructReviewButton()) {
				SaveManagerAdditions.SetNeedsToInstructReviewButton(false);
				_reviewNotificationIcon.gameObject.SetActive(false);
			}

			// The button is hidden only on an explicit Sure; a null or any other choice leaves it
			// visible.
			ReviewDialogCreator.ShowReviewDialog(
				reviewChoice => { if(reviewChoice.HasValue && reviewChoice.Value == ReviewChoice.Sure) { _reviewButton.SetActive(false); } }
			);
		}

		/// <summary>
		/// Builds the popup before adding it as a layer. The No lambda captures popupView to remove
		/// that same layer, Yes quits the application, and the method then returns true.
		/// </summary>
		public override bool OnEscapeKeyDown () {
			
			GameObject popupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView);

			PopupDatapack popupDatapack = new PopupDatapack(PopupType.TwoButtons, PopupSizes.Tiny, LocalizationManager.GetText("INTERFACE", "EXIT_CONFIRMATION_MESSAGE"),
				new PopupDatapack.ButtonDefinition[2] {
					new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "NO_TEXT").ToUpperInvariant(), () => { LayerManager.Instance.RemoveLayer(popupView, false, true); } , true),
					new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "YES_TEXT").ToUpperInvariant(), () => { Application.Quit(); } , false)
				});
			
			LayerManager.Instance.AddLayerOnTop(popupView, true, popupDatapack);

			return true;
		}
	}
}
