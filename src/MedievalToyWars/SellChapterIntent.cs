/*
 * Where a chapter sale was started: the store, another campaign's offer, or a gate touch.
 */
namespace peldador.MedievalToyWars {
	public enum SellChapterIntent {
		FromStore,
		FromOtherCampaignOffer,
		FromGateTouch
	}
}
