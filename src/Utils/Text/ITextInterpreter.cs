namespace peldador.Utils.Text {
	/// <summary>
	/// Represents the interface of an object which interprets a text.
	/// </summary>
	public interface ITextInterpreter {
		/// <summary>
		/// Begin sets the text; the fragment and size calls then read from it.
		/// </summary>
		void Begin(string text);

		int GetTextSize();
		string GetNextFragmentToWrite();
	}
}
