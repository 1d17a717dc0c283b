namespace peldador.Purchasing {
	/// <summary>
	/// The callback handler for the purchasing initialization.
	/// </summary>
	public delegate void InitializeHandler(bool success);
}
