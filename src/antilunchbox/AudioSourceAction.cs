namespace antilunchbox {
	/**
	 * Possible actions of the AudioSource.
	 */
	public enum AudioSourceAction {
		/// <summary>
		/// The numbers are set explicitly, so reordering the members does not change the value each
		/// one stores.
		/// </summary>
		None		= 0,
		Play		= 1,
		PlayLoop	= 2,
		PlayCapped	= 3,
		Stop		= 4
	}
}
