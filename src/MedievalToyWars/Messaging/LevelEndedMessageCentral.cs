namespace peldador.MedievalToyWars.Messaging
{
	using peldador.NewToyWars.Messaging;

	/// <summary>
	/// Holds the messages for the end of the level, such as the report of a skin unlocked while
	/// playing it, as MapMessageCentral does for the map.
	/// </summary>
	public class LevelEndedMessageCentral : BaseMessageCentral
	{
		static LevelEndedMessageCentral _sInstance;

		/// <summary>
		/// Lazily created on first access and shared for the whole program.
		/// </summary>
		public static LevelEndedMessageCentral Instance
		{
			get
			{
				if (_sInstance == null)
				{
					_sInstance = new LevelEndedMessageCentral();
				}
				return _sInstance;
			}
		}
	}
}
