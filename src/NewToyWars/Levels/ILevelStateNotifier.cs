/*
 * Receives level changes, either a new star count or a new state, each keyed by the level's
 * identification.
 */
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Levels {
	public interface ILevelStateNotifier {
		void OnSetStars(LevelIdentification levelIdentification, NumberOfStars numberOfStars);
		void OnSetState(LevelIdentification levelIdentification, LevelStates levelState);
	}
}
