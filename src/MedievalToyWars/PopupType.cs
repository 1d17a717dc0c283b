/*
 * Popup layouts: waiting, simple message, two buttons or three buttons.
 */
namespace peldador.MedievalToyWars {
	public enum PopupType {
		Waiting,
		SimpleMessage,
		TwoButtons,
		ThreeButtons
	}
}
