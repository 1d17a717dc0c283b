/*
 * Selects whether campaign text is a gate unlock hint or advertising.
 */
namespace peldador.MedievalToyWars {
	public enum CampaignAdvertisingTextType {
		GateUnlockHint,
		Advertising
	}
}
