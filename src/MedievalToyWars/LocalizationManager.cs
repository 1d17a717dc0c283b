using peldador.M2HLocalization;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Gives every text the game shows, by session (INTERFACE, KING, HATS, CANNONS, CAMPAIGNS,
	/// COIN_PACKS) and key, from the M2H language file. Until Initialize loads the device language,
	/// the file's default language answers.
	/// </summary>
	public static class LocalizationManager
	{
		private static readonly BaseLocalizationParser sParser = new M2HLocalizationParser();

		/// <summary>
		/// Loads the device language, falling back as the parser does (default code, English, the
		/// first language listed).
		/// </summary>
		public static void Initialize()
		{
			sParser.Load(Application.systemLanguage);
		}

		/// <summary>
		/// The text, or an empty string when the session has no such key.
		/// </summary>
		public static string GetText(string session, string key)
		{
			return sParser.GetText(session, key);
		}

		public static bool ContainsKey(string session, string key)
		{
			return sParser.ContainsKey(session, key);
		}
	}
}
