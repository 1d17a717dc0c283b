/*
 * Linear movement axis: vertical or horizontal.
 */
namespace peldador.NewToyWars {
	public enum LinearMovementDirection {
		Vertical,
		Horizontal
	}
}
