/*
 * Lerp writes the blended alpha into the sprites that OnActivateAnimation stored, so there must be
 * an activation before the first step.
 */
using System.Linq;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Fades every activated sprite; key values are boxed float alphas and the colour channels are left alone.
	/// </summary>
	public class Tk2dSpriteAlphaAnimation : AbstractCodeAnimation {
		private tk2dBaseSprite[] mSprites;

		public Tk2dSpriteAlphaAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

		#region implemented abstract members of AbstractCodeAnimation

		protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime) {
			float alpha = Mathf.Lerp((float)fromValue, (float)toValue, normalizedTime);
			foreach (tk2dBaseSprite sprite in mSprites) {
				// Color is a struct, so the alpha is set on a copy that is then assigned back; for
				// example, keys 1 and 0 at time 0.25 give alpha 0.75.
				Color color = sprite.color;
				color.a = alpha;
				sprite.color = color;
			}
		}

		protected override void OnActivateAnimation(params object[] objs) {
			mSprites = objs.Select(obj => obj as tk2dBaseSprite).ToArray();
		}

		#endregion
	}
}
