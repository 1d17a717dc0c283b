namespace peldador.MedievalToyWars
{
	using peldador.NewToyWars;
	using peldador.NewToyWars.Levels.Identification;
	using peldador.MedievalToyWars.Skins;
	using peldador.MedievalToyWars.Store;
	using UnityEngine;
	using Object = UnityEngine.Object;

	/// <summary>
	/// RetryCounters singleton registers retries per level for the tutorial, advices, interstitials and skips.
	/// </summary>
	public static class RetryCounters
	{
		public static class LevelCountersAliases
		{
			/// <summary>
			/// These strings are the counter keys. They must match between CreateCounter and
			/// AddCounter.
			/// </summary>
			public const string RETRIES_TO_SHOW_TUTORIAL_COUNTER = "RETRIES_TO_SHOW_TUTORIAL_COUNTER";
			public const string SHIELD_COUNTER = "SHIELD_COUNTER";
			public const string COMPLETE_PROJECTILE_TRAJECTORY_COUNTER = "COMPLETE_PROJECTILE_TRAJECTORY_COUNTER";
			public const string CONSUMABLE_ADVERTISING_COUNTER = "CONSUMABLE_ADVERTISING_COUNTER";
			public const string INTERSTITIAL_COUNTER = "INTERSTITIAL_COUNTER";
			public const string SKIP_COUNTER = "SKIP_COUNTER";
        }
		// The retries counter for showing the tutorial.
		private const int RETRIES_TO_SHOW_TUTORIAL_COUNTER_QUANTITY = 3;

		// The retries counter for showing the shield.
		private const int SHIELD_COUNTER_QUANTITY = 3;

		// The retries counter for showing the full trajectory of the missile.
		private const int COMPLETE_PROJECTILE_TRAJECTORY_COUNTER_QUANTITY = 3;

		// The retries counter for showing the consumable availability advertisement.
		private const int CONSUMABLE_ADVERTISING_COUNTER_QUANTITY = 5;

		// The retries counter for showing an interstitial.
		private const int INTERSTITIAL_COUNTER_QUANTITY = 3;
		
		// The retries counter for showing the skip advertisement.
		private const int SKIP_COUNTER_QUANTITY = 2;
		
		// Simple level retry counter
		private static RetryCounter<LevelIdentification> _sLevelRetryCounter;

		/// <summary>
		/// Static constructor for the RetryCounters singleton
		/// </summary>
		static RetryCounters()
		{
			// All counters are created here, before first use, each with its retry threshold. For
			// example, SKIP_COUNTER uses 2 and CONSUMABLE_ADVERTISING_COUNTER uses 5.
			_sLevelRetryCounter = new RetryCounter<LevelIdentification>();
			_sLevelRetryCounter.CreateCounter(LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER, RETRIES_TO_SHOW_TUTORIAL_COUNTER_QUANTITY);
			_sLevelRetryCounter.CreateCounter(LevelCountersAliases.SHIELD_COUNTER, SHIELD_COUNTER_QUANTITY);
			_sLevelRetryCounter.CreateCounter(LevelCountersAliases.COMPLETE_PROJECTILE_TRAJECTORY_COUNTER, COMPLETE_PROJECTILE_TRAJECTORY_COUNTER_QUANTITY);
			_sLevelRetryCounter.CreateCounter(LevelCountersAliases.CONSUMABLE_ADVERTISING_COUNTER, CONSUMABLE_ADVERTISING_COUNTER_QUANTITY);
			_sLevelRetryCounter.CreateCounter(LevelCountersAliases.INTERSTITIAL_COUNTER, INTERSTITIAL_COUNTER_QUANTITY);
			_sLevelRetryCounter.CreateCounter(LevelCountersAliases.SKIP_COUNTER, SKIP_COUNTER_QUANTITY);
		}

		/// <summary>
		/// The instance to the retry counter
		/// </summary>
		public static RetryCounter<LevelIdentification> LevelRetryCounter
		{
			get
			{
                return _sLevelRetryCounter;
            }
		}

		/// <summary>
		/// Accumulates the key value for the level
		/// </summary>
		/// <param name="levelIdentification">Level identification.</param>
		public static void CountOnLevelRetry(LevelIdentification levelIdentification)
		{
			// Every retry increments all six counters together. A new counter needs both a
			// CreateCounter line above and an AddCounter line here.
			LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER);
			LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.SHIELD_COUNTER);
			LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.COMPLETE_PROJECTILE_TRAJECTORY_COUNTER);
			LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.CONSUMABLE_ADVERTISING_COUNTER);
			LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.INTERSTITIAL_COUNTER);
			LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.SKIP_COUNTER);
		}
	}
}
