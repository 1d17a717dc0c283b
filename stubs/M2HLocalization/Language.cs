// Stand-in for M2H Localization's Language: texts by language, sheet and key, read from the language file
// <Resources.RootFolder>/Languages/Languages.json, {"defaultLangCode":"EN","languages":{"EN":{"SHEET":{"KEY":"text"}}}}.
// The file is read on first use and again whenever Resources.RootFolder has changed; the default language is current
// until SwitchLanguage picks another.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Language {
	public const string FILE = "Languages/Languages.json";

	private static readonly Dictionary<SystemLanguage, LanguageCode> sCodes = new Dictionary<SystemLanguage, LanguageCode> {
		{ SystemLanguage.Afrikaans, LanguageCode.AF }, { SystemLanguage.Arabic, LanguageCode.AR }, { SystemLanguage.Basque, LanguageCode.EU },
		{ SystemLanguage.Belarusian, LanguageCode.BE }, { SystemLanguage.Bulgarian, LanguageCode.BG }, { SystemLanguage.Catalan, LanguageCode.CA },
		{ SystemLanguage.Chinese, LanguageCode.ZH }, { SystemLanguage.ChineseSimplified, LanguageCode.ZH },
		{ SystemLanguage.ChineseTraditional, LanguageCode.ZH_TW }, { SystemLanguage.Czech, LanguageCode.CS },
		{ SystemLanguage.Danish, LanguageCode.DA }, { SystemLanguage.Dutch, LanguageCode.NL }, { SystemLanguage.English, LanguageCode.EN },
		{ SystemLanguage.Estonian, LanguageCode.ET }, { SystemLanguage.Faroese, LanguageCode.FO }, { SystemLanguage.Finnish, LanguageCode.FI },
		{ SystemLanguage.French, LanguageCode.FR }, { SystemLanguage.German, LanguageCode.DE }, { SystemLanguage.Greek, LanguageCode.EL },
		{ SystemLanguage.Hebrew, LanguageCode.HE }, { SystemLanguage.Hungarian, LanguageCode.HU }, { SystemLanguage.Icelandic, LanguageCode.IS },
		{ SystemLanguage.Indonesian, LanguageCode.ID }, { SystemLanguage.Italian, LanguageCode.IT }, { SystemLanguage.Japanese, LanguageCode.JA },
		{ SystemLanguage.Korean, LanguageCode.KO }, { SystemLanguage.Latvian, LanguageCode.LV }, { SystemLanguage.Lithuanian, LanguageCode.LT },
		{ SystemLanguage.Norwegian, LanguageCode.NO }, { SystemLanguage.Polish, LanguageCode.PL }, { SystemLanguage.Portuguese, LanguageCode.PT },
		{ SystemLanguage.Romanian, LanguageCode.RO }, { SystemLanguage.Russian, LanguageCode.RU }, { SystemLanguage.SerboCroatian, LanguageCode.SH },
		{ SystemLanguage.Slovak, LanguageCode.SK }, { SystemLanguage.Slovenian, LanguageCode.SL }, { SystemLanguage.Spanish, LanguageCode.ES },
		{ SystemLanguage.Swedish, LanguageCode.SV }, { SystemLanguage.Thai, LanguageCode.TH }, { SystemLanguage.Turkish, LanguageCode.TR },
		{ SystemLanguage.Ukrainian, LanguageCode.UK }, { SystemLanguage.Vietnamese, LanguageCode.VI }
	};

	private static string sLoadedFrom;
	private static LanguageSettings sSettings;
	// Language code -> sheet -> key -> text, in the file's order.
	private static Dictionary<string, Dictionary<string, Dictionary<string, string>>> sLanguages;
	private static string sCurrent;

	public static LanguageSettings settings { get { EnsureLoaded(); return sSettings; } }

	public static LanguageCode LanguageNameToCode(SystemLanguage systemLanguage) {
		LanguageCode code;
		return sCodes.TryGetValue(systemLanguage, out code) ? code : LanguageCode.N_A;
	}

	// The codes of the languages in the file.
	public static string[] GetLanguages() {
		EnsureLoaded();
		return new List<string>(sLanguages.Keys).ToArray();
	}

	// False, and the current language kept, when the file has no such language.
	public static bool SwitchLanguage(string code) {
		EnsureLoaded();
		if (code == null || !sLanguages.ContainsKey(code)) {
			return false;
		}
		sCurrent = code;
		return true;
	}

	// The text, or an empty string when the current language has no such key in the sheet.
	public static string Get(string key, string sheet) {
		Dictionary<string, string> texts = Sheet(sheet);
		string text;
		return texts != null && key != null && texts.TryGetValue(key, out text) ? text : string.Empty;
	}

	public static bool Has(string key, string sheet) {
		Dictionary<string, string> texts = Sheet(sheet);
		return texts != null && key != null && texts.ContainsKey(key);
	}

	public static bool HasSheet(string sheet) {
		return Sheet(sheet) != null;
	}

	private static Dictionary<string, string> Sheet(string sheet) {
		EnsureLoaded();
		Dictionary<string, Dictionary<string, string>> sheets;
		Dictionary<string, string> texts;
		if (sheet == null || sCurrent == null || !sLanguages.TryGetValue(sCurrent, out sheets) || !sheets.TryGetValue(sheet, out texts)) {
			return null;
		}
		return texts;
	}

	// With no file: no languages and no default.
	private static void EnsureLoaded() {
		string file = Path.Combine(Resources.RootFolder, FILE);
		if (file == sLoadedFrom) {
			return;
		}
		sLoadedFrom = file;
		sSettings = new LanguageSettings();
		sLanguages = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
		sCurrent = null;
		if (!File.Exists(file)) {
			return;
		}
		JObject json = JObject.Parse(File.ReadAllText(file));
		sSettings.defaultLangCode = (string)json["defaultLangCode"];
		JObject languages = json["languages"] as JObject;
		if (languages != null) {
			foreach (JProperty language in languages.Properties()) {
				Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();
				foreach (JProperty sheet in ((JObject)language.Value).Properties()) {
					sheets[sheet.Name] = sheet.Value.ToObject<Dictionary<string, string>>();
				}
				sLanguages[language.Name] = sheets;
			}
		}
		if (sSettings.defaultLangCode != null && sLanguages.ContainsKey(sSettings.defaultLangCode)) {
			sCurrent = sSettings.defaultLangCode;
		}
	}
}

// Stand-in for M2H Localization's settings object: the code of the language used when none is chosen.
public class LanguageSettings {
	public string defaultLangCode;
}
