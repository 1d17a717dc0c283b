/*
 * Action that runs with a level controller when a level starts, and is told again when the level
 * ends.
 */
using peldador.NewToyWars.Levels;

namespace peldador.NewToyWars.Serializables.Actions {
	public interface ILevelStartedAction {
		void Run(BaseLevelController baseLevelController);
		void OnLevelEnded(BaseLevelController baseLevelController);
	}
}
