/*
 * Colours 2D Toolkit sprites from the base class's key values: OnActivateAnimation has to run
 * before any Lerp, since mSprites stays null until then, and each Lerp writes one blended colour
 * to every collected sprite.
 */
using System.Linq;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Gives every activated sprite the same interpolated colour, alpha included; key values are boxed Color.
	/// </summary>
	public class Tk2dSpriteColorAnimation : AbstractCodeAnimation {
		private tk2dBaseSprite[] mSprites;

		public Tk2dSpriteColorAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

		#region implemented abstract members of AbstractCodeAnimation

		protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime) {
			// Color.Lerp clamps normalizedTime to 0..1; halfway from white (1,1,1,1) to clear red
			// (1,0,0,0) gives (1,0.5,0.5,0.5).
			Color color = Color.Lerp((Color)fromValue, (Color)toValue, normalizedTime);
			foreach (tk2dBaseSprite sprite in mSprites) {
				sprite.color = color;
			}
		}

		protected override void OnActivateAnimation(params object[] objs) {
			// An argument that is not a tk2dBaseSprite becomes a null entry rather than being
			// dropped.
			mSprites = objs.Select(obj => obj as tk2dBaseSprite).ToArray();
		}

		#endregion
	}
}
