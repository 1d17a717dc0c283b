/*
 * King chat text display: all at once, or typed out one piece at a time.
 */
namespace peldador.MedievalToyWars {
	public enum KingChatTextMode {
		InstantSpeech,
		TypingMachine
	}
}
