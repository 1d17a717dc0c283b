/*
 * Grey dwarf statue animation states: dying and flying.
 */
namespace peldador.MedievalToyWars {
	public enum GreyDwarfStatueAnimations {
		Dying,
		Flying
	}
}
