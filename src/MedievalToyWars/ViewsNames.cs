/*
 * Names of the UI views, with twenty-three entries. Values follow declaration order, so inserting
 * one shifts every later value.
 */
namespace peldador.MedievalToyWars {
	public enum ViewsNames {
		GuiMapView,
		HudGameplayView,
		PauseView,
		SettingsView,
		StoreView,
		PopupView,
		TutorialView,
		DiamondRewardView,
		ChapterUnlockView,
		MineUnlockView,
		ConsumableAdvertisingView,
		KingChatView,
		VideoOfferView,
		VideoRewardView,
		ChapterCompletedView,
		ChapterAdvertisingView,
		SkinUnlockView,
		KingChatWithImageView,
		CreditsView,
		SaleView,
		LevelEndedView,
		InsuficientVideosToUnlockLevelView,
		ConsumablesVideoOfferView
	}
}
