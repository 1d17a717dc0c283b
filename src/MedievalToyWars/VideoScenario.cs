namespace peldador.MedievalToyWars {
	/// <summary>
	/// Scenario type controlling the CPM of the video reward.
	/// </summary>
	public enum VideoScenario {
		/// <summary>
		/// Each value is its position from 0, so ConsumablesOffer is 5.
		/// </summary>
		InsufficientCoinsOffer,
		GameWinOffer,
		Store,
		LevelUnlock,
		Skip,
		ConsumablesOffer
	}
}
