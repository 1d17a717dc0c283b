namespace peldador.NewToyWars.Store {
	/// <summary>
	/// Represents an item which can be bought by any means.
	/// </summary>
	public interface IBuyableItem {
		/// <summary>
		/// Gets the store alias of this item.
		/// </summary>
		string StoreAlias { get; }
	}
}
