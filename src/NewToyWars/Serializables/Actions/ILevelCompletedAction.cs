using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Serializables.Actions {
	/// <summary>
	/// Defines an action which occurs when the level is completed.
	/// </summary>
	public interface ILevelCompletedAction {
		/// <summary>
		/// Receives the level that was just completed and how it finished.
		/// </summary>
		void Run(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult);
	}
}
