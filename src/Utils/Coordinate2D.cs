/*
 * 2D axis index with explicit values: X is 0 and Y is 1.
 */
namespace peldador.Utils {
	public enum Coordinate2D {
		X = 0,
		Y = 1
	}
}
