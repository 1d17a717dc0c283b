/*
 * Level controller states: loaded, running, will end and ended.
 */
namespace peldador.NewToyWars {
	public enum LevelControllerState {
		Loaded,
		Running,
		WillEnd,
		Ended
	}
}
