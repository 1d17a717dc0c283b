using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// The box a text mesh was laid out for: its scale, the length of its longest line at that scale and its number of lines.
	/// TextMeshFormatter fits other texts into the same box.
	/// </summary>
	public class TextMeshFormatTemplate {
		public Vector3 Scale { get; set; }
		public float MaxLineLength { get; set; }
		public int NumberOfLines { get; set; }
	}
}
