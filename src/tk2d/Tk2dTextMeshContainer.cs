using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Gives a tk2dTextMesh the ITextMesh face, so text formatting code does not depend on 2D Toolkit.
	/// </summary>
	public class Tk2dTextMeshContainer : ITextMesh {
		private tk2dTextMesh mTextMesh;

		public Tk2dTextMeshContainer(tk2dTextMesh textMesh) {
			mTextMesh = textMesh;
		}

		public string Text {
			get { return mTextMesh.text; }
			set { mTextMesh.text = value; }
		}

		public Vector3 Scale {
			get { return mTextMesh.scale; }
			set { mTextMesh.scale = value; }
		}

		public int MaxChars {
			get { return mTextMesh.maxChars; }
			set { mTextMesh.maxChars = value; }
		}

		public Bounds GetEstimatedMeshBoundsForString(string text) {
			return mTextMesh.GetEstimatedMeshBoundsForString(text);
		}
	}
}
