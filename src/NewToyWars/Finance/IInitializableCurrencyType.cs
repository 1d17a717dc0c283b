/*
 * Contract for a currency type that exposes a single Initialize call.
 */
namespace peldador.NewToyWars.Finance {
	public interface IInitializableCurrencyType {
		void Initialize();
	}
}
