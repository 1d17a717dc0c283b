/*
 * Kinds of flag animation: star appearance, star upgrade, blocked and available.
 */
namespace peldador.NewToyWars {
	public enum FlagAnimationType {
		StarAppearance,
		StarUpgrade,
		Blocked,
		Available
	}
}
