/*
 * Skin card states: selling, unlocked, equipped, or unlocked with coins shown.
 */
namespace peldador.MedievalToyWars {
	public enum SkinCardMode {
		Selling,
		Unlocked,
		Equipped,
		UnlockedShowingCoins
	}
}
