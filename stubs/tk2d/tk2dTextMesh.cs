// Stand-in for 2D Toolkit's tk2dTextMesh: text, colour, character limit and word wrap kept as state; nothing is drawn, and a
// string's size is estimated with a fixed advance per character and height per line instead of a font.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] private string _text = "";
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;
	// Most characters shown; 0 or less shows all.
	[SerializeField] private int _maxChars = 16;
	// Line width in the text's own units before words wrap; 0 or less does not wrap.
	[SerializeField] private int _wordWrapWidth;
	// The font's advance of one character and height of one line, in the text's own units.
	public float characterWidth = 1f;
	public float lineHeight = 1f;

	public string text { get { return _text; } set { _text = value ?? ""; } }

	public Color color { get { return _color; } set { _color = value; } }

	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	public int maxChars { get { return _maxChars; } set { _maxChars = value; } }

	public int wordWrapWidth { get { return _wordWrapWidth; } set { _wordWrapWidth = value; } }

	// Builds the text's mesh in the plug-in; nothing is drawn here, so there is nothing to build.
	public void Commit() {
	}

	// The box the string would take once wrapped, centred on the object's origin, scale applied.
	public Bounds GetEstimatedMeshBoundsForString(string str) {
		List<string> lines = Wrap(str ?? "");
		int longest = 0;
		foreach (string line in lines) {
			longest = Mathf.Max(longest, line.Length);
		}
		int lineCount = str == null || str.Length == 0 ? 0 : lines.Count;
		Vector3 size = new Vector3(Mathf.Abs(longest * characterWidth * _scale.x), Mathf.Abs(lineCount * lineHeight * _scale.y), 0f);
		return new Bounds(Vector3.zero, size);
	}

	// Breaks each paragraph between words so no line passes wordWrapWidth; a longer word keeps a line to itself.
	private List<string> Wrap(string str) {
		List<string> lines = new List<string>();
		foreach (string paragraph in str.Split('\n')) {
			if (_wordWrapWidth <= 0 || characterWidth <= 0f) {
				lines.Add(paragraph);
				continue;
			}
			StringBuilder line = new StringBuilder();
			foreach (string word in paragraph.Split(' ')) {
				int length = line.Length == 0 ? word.Length : line.Length + 1 + word.Length;
				if (line.Length > 0 && length * characterWidth > _wordWrapWidth) {
					lines.Add(line.ToString());
					line.Clear();
				}
				if (line.Length > 0) {
					line.Append(' ');
				}
				line.Append(word);
			}
			lines.Add(line.ToString());
		}
		return lines;
	}
}
