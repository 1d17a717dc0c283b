/*
 * Grey dwarf animation states: idle and dying.
 */
namespace peldador.MedievalToyWars {
	public enum GreyDwarfAnimations {
		GreyDwarfIdle,
		GreyDwarfDying
	}
}
