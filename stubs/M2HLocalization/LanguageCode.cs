// Stand-in for M2H Localization's LanguageCode: a language's code (ISO 639-1, upper case), as the language file names
// its languages; N_A when the system language has none.
public enum LanguageCode {
	N_A, AF, AR, EU, BE, BG, CA, ZH, ZH_TW, CS, DA, NL, EN, ET, FO, FI, FR, DE, EL, HE, HU, IS, ID, IT, JA, KO, LV, LT,
	NO, PL, PT, RO, RU, SH, SK, SL, ES, SV, TH, TR, UK, VI
}
