/*
 * Holds the game id and host used to build cloud request URLs. IsInitialized becomes true on the
 * first Initialize call and stays true, even if nulls were passed. Later calls overwrite both
 * values.
 */
namespace peldador.Cloud
{
	public static class CloudIdentification
	{
		private static bool _sIsInitialized = false;
		
		internal static bool IsInitialized
		{
			get
			{
				return _sIsInitialized;
			}
		}
		
		internal static string GameId
		{
			get;
			private set;
		}
		
		internal static string Host
		{
			get;
			private set;
		}
		
		public static void Initialize(string gameId, string host)
		{
			GameId = gameId;
			Host = host;
			
			_sIsInitialized = true;
		}
	}
}
