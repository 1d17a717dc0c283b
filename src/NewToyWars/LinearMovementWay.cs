/*
 * Linear movement way along an axis: toward the maximum or toward the minimum.
 */
namespace peldador.NewToyWars {
	public enum LinearMovementWay {
		ToMaximum,
		ToMinimum
	}
}
