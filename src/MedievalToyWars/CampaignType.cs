/*
 * Campaign kinds with explicit values: Normal is 0 and ChallengingLevels is 1.
 */
namespace peldador.MedievalToyWars {
	public enum CampaignType {
		Normal = 0,
		ChallengingLevels = 1
	}
}
