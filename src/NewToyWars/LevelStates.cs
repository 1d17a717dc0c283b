/*
 * Level states, declared from invisible through blocked and available to accomplished.
 */
namespace peldador.NewToyWars {
	public enum LevelStates {
		Invisible,
        Blocked,
        Available,
		Accomplished
    }
}
