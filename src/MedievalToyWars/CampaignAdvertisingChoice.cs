/*
 * Outcome of a campaign offer: closed, bought with diamonds, or bought in-app.
 */
namespace peldador.MedievalToyWars {
	public enum CampaignAdvertisingChoice {
		ClosedOffer,
		PurchasedWithDiamonds,
		PurchasedWithInApp
	}
}
