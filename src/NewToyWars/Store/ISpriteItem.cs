namespace peldador.NewToyWars.Store {
	/// <summary>
	/// A <see cref="IStoreItem"/> containing a sprite id.
	/// </summary>
	public interface ISpriteItem : IStoreItem {
		/// <summary>
		/// Gets the id of the associated sprite.
		/// </summary>
		int SpriteId { get; }
	}
}
