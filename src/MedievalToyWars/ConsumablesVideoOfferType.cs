/*
 * Reason for a consumables video offer: help, or having no diamonds.
 */
namespace peldador.MedievalToyWars {
	public enum ConsumablesVideoOfferType {
		Help,
		NoDiamonds
	}
}
