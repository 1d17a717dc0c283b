/*
 * Level finish outcomes: Accomplish, UpgradeInStars or DidntNeedToUpgrade.
 */
namespace peldador.NewToyWars {
	public enum LevelFinishResult {
		Accomplish,
		UpgradeInStars,
		DidntNeedToUpgrade
	}
}
