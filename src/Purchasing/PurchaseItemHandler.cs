namespace peldador.Purchasing {
	/// <summary>
	/// The handler for item purchases.
	/// </summary>
	public delegate void PurchaseItemHandler(string itemIdentifier);
}
