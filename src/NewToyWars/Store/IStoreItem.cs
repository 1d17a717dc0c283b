/*
 * Store item with an alias and a localization key for its name.
 */
namespace peldador.NewToyWars.Store {
	public interface IStoreItem {
		string Alias { get; }
		string LocalizedNameKey { get; }
	}
}
