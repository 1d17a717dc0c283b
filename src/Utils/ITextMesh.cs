/*
 * Text mesh that combines scale and text, estimates the bounds of a string, and has a character
 * limit.
 */
using UnityEngine;

namespace peldador.Utils {
	public interface ITextMesh : IScaleContainer, ITextContainer {
		Bounds GetEstimatedMeshBoundsForString(string text);
		int MaxChars { get; set; }
	}
}
