/*
 * Binary JSON node tags with explicit values from 1 to 7.
 */
namespace peldador.Utils.JSON {
	public enum JSONBinaryTag {
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
}
