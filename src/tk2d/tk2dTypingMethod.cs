using peldador.Utils.Typing;

namespace peldador.tk2d {
	/// <summary>
	/// Types into a tk2dTextMesh, committing each change so the mesh shows it at once.
	/// </summary>
	public class tk2dTypingMethod : ITypingMethod {
		private tk2dTextMesh mTextMesh;

		public tk2dTypingMethod(tk2dTextMesh textMesh) {
			mTextMesh = textMesh;
		}

		public void Type(char charToType) {
			mTextMesh.text += charToType;
			mTextMesh.Commit();
		}

		public void TypeAllString(string stringToType) {
			mTextMesh.text = stringToType;
			mTextMesh.Commit();
		}
	}
}
