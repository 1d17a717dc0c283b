/*
 * Flag animation clips; upgrade clips exist only for two and three stars.
 */
namespace peldador.NewToyWars {
	public enum FlagAnimations {
        AvailableFlagAppearance,
		BlockedFlagAppearance,
		Star1FlagAppearance,
		Star2FlagAppearance,
		Star3FlagAppearance,
		Star2FlagUpgrade,
		Star3FlagUpgrade
    }
}
