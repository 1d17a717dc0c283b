using System.Collections.Generic;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Fits texts into the box a text mesh was designed for: the words are broken into lines no longer than the box's, and a
	/// text that still takes more lines or a longer line than the box is scaled down until it fits.
	/// </summary>
	public static class TextMeshFormatter {
		/// <summary>
		/// Reads the box from the text the mesh shows now (the sample text of the design): its scale, the length of its longest
		/// line and its number of lines. Take it before the mesh is first formatted.
		/// </summary>
		public static TextMeshFormatTemplate GetTemplate(ITextMesh textMesh) {
			TextMeshFormatTemplate template = new TextMeshFormatTemplate();
			template.Scale = textMesh.Scale;
			template.MaxLineLength = GetLength(textMesh, textMesh.Text);
			template.NumberOfLines = textMesh.Text.Split('\n').Length;
			return template;
		}

		/// <summary>
		/// Formats the text in the box of the text the mesh shows now, and returns it as formatted. The mesh takes the scale and
		/// the character limit of the formatted text; with applyText false its text is left for the caller to write.
		/// </summary>
		public static string FormatTextMeshFollowingTemplate(this ITextMesh textMesh, string text, bool applyText = true) {
			return Format(textMesh, text, GetTemplate(textMesh), applyText);
		}

		public static string FormatTextMeshFollowingTemplate(this ITextMesh textMesh, string text, TextMeshFormatTemplate template) {
			return Format(textMesh, text, template, true);
		}

		/// <summary>
		/// Formats the mesh's own text in numberOfLines lines of maxLineLength at the mesh's current scale.
		/// </summary>
		public static string FormatTextMesh(this ITextMesh textMesh, int numberOfLines, float maxLineLength, bool applyText) {
			TextMeshFormatTemplate template = new TextMeshFormatTemplate();
			template.Scale = textMesh.Scale;
			template.MaxLineLength = maxLineLength;
			template.NumberOfLines = numberOfLines;
			return Format(textMesh, textMesh.Text, template, applyText);
		}

		private static string Format(ITextMesh textMesh, string text, TextMeshFormatTemplate template, bool applyText) {
			// Lengths are measured at the template's scale, the one its line length was taken at.
			textMesh.Scale = template.Scale;

			// With too many lines, the lines are let grow until the text takes no more than the template's, or until no
			// paragraph needs breaking; the scale below brings them back into the box.
			float lineLength = template.MaxLineLength;
			float textLength = GetLength(textMesh, text);
			List<string> lines = BreakIntoLines(textMesh, text, lineLength);
			while (lines.Count > template.NumberOfLines && lineLength < textLength) {
				lineLength = lineLength > 0f ? Mathf.Min(lineLength * 1.1f, textLength) : textLength;
				lines = BreakIntoLines(textMesh, text, lineLength);
			}

			string formattedText = string.Join("\n", lines);
			// For example, a line of 12 in a box of 8 is scaled by 2/3; three lines in a box of two, by 2/3 too.
			float factor = Mathf.Min(1f, Mathf.Min(template.MaxLineLength / GetLength(textMesh, formattedText), template.NumberOfLines / (float)lines.Count));

			textMesh.Scale = template.Scale * factor;
			textMesh.MaxChars = formattedText.Length;
			if (applyText) {
				textMesh.Text = formattedText;
			}
			return formattedText;
		}

		/// <summary>
		/// Keeps the line breaks of the text and breaks each paragraph between words so no line is longer than lineLength; a
		/// longer word keeps a line to itself.
		/// </summary>
		private static List<string> BreakIntoLines(ITextMesh textMesh, string text, float lineLength) {
			List<string> lines = new List<string>();
			foreach (string paragraph in text.Split('\n')) {
				string line = null;
				foreach (string word in paragraph.Split(' ')) {
					string longerLine = line == null ? word : line + " " + word;
					if (line != null && GetLength(textMesh, longerLine) > lineLength) {
						lines.Add(line);
						longerLine = word;
					}
					line = longerLine;
				}
				lines.Add(line);
			}
			return lines;
		}

		// The length of the longest line of the text at the mesh's scale.
		private static float GetLength(ITextMesh textMesh, string text) {
			return textMesh.GetEstimatedMeshBoundsForString(text).size.x;
		}
	}
}
