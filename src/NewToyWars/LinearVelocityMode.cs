/*
 * Linear velocity given as pixels per second or as a time.
 */
namespace peldador.NewToyWars {
	public enum LinearVelocityMode {
		PixelPerSecond,
		Time
	}
}
