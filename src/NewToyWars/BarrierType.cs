/*
 * Barrier sizes: tiny or medium.
 */
namespace peldador.NewToyWars {
	public enum BarrierType {
		Tiny,
		Medium
	}
}
