// Stand-in for the Unity engine: LineRenderer, a line through positions (kept, not drawn).
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		private Vector3[] mPositions = new Vector3[0];

		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		public int positionCount {
			get { return mPositions.Length; }
			set { Array.Resize(ref mPositions, Math.Max(0, value)); }
		}

		// Keeps the positions already set that still fit.
		public void SetVertexCount(int count) {
			positionCount = count;
		}

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= mPositions.Length) {
				throw new IndexOutOfRangeException("LineRenderer position " + index + " of " + mPositions.Length);
			}
			mPositions[index] = position;
		}

		public void SetColors(Color start, Color end) {
			startColor = start;
			endColor = end;
		}

		public void SetWidth(float start, float end) {
			startWidth = start;
			endWidth = end;
		}
	}
}
