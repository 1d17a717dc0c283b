using System.Linq;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Fades every activated text mesh; key values are boxed float alphas and the colour channels are left alone.
	/// </summary>
	public class Tk2dTextAlphaAnimation : AbstractCodeAnimation {
		private tk2dTextMesh[] mTextMeshes;

		public Tk2dTextAlphaAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

		#region implemented abstract members of AbstractCodeAnimation

		protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime) {
			float alpha = Mathf.Lerp((float)fromValue, (float)toValue, normalizedTime);
			foreach (tk2dTextMesh textMesh in mTextMeshes) {
				Color color = textMesh.color;
				color.a = alpha;
				textMesh.color = color;
			}
		}

		protected override void OnActivateAnimation(params object[] objs) {
			mTextMeshes = objs.Select(obj => obj as tk2dTextMesh).ToArray();
		}

		#endregion
	}
}
