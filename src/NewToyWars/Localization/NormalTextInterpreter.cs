using peldador.Utils.Text;

namespace peldador.NewToyWars.Localization {
	/// <summary>
	/// Reads a plain text, with no markup, one character at a time.
	/// </summary>
	public class NormalTextInterpreter : ITextInterpreter {
		private string mText;
		private int mPosition;

		public void Begin(string text) {
			mText = text;
			mPosition = 0;
		}

		public int GetTextSize() {
			return mText.Length;
		}

		public string GetNextFragmentToWrite() {
			return mText[mPosition++].ToString();
		}
	}
}
