namespace peldador.Utils {
	/// <summary>
	/// Encapsulates a representation of an object which displays texts.
	/// </summary>
	public interface ITextContainer {
		/// <summary>
		/// Gets or sets the text the object displays.
		/// </summary>
		string Text { get; set; }
	}
}
