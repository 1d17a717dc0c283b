/*
 * Idle flag animations: one for available, and one for each star count.
 */
namespace peldador.MedievalToyWars {
	public enum IdleFlagAnimations {
        AvailableFlagIdle,
        Star1FlagIdle,
        Star2FlagIdle,
        Star3FlagIdle
    }
}
