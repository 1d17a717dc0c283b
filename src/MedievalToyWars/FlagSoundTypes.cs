/*
 * Flag sound kinds, rise and shine, which share their names with the SFX flag constants.
 */
namespace peldador.MedievalToyWars {
	public enum FlagSoundTypes {
		Rise,
		Shine
	}
}
