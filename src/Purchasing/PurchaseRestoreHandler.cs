namespace peldador.Purchasing {
	/// <summary>
	/// The callback handler for purchase restore.
	/// </summary>
	public delegate void PurchaseRestoreHandler(bool success);
}
