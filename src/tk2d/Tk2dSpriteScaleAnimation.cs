using System.Linq;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Sets the sprite scale (tk2d's own, not the transform's) of every activated sprite to the interpolated key value;
	/// key values are boxed Vector3.
	/// </summary>
	public class Tk2dSpriteScaleAnimation : AbstractCodeAnimation {
		private tk2dBaseSprite[] mSprites;

		public Tk2dSpriteScaleAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

		#region implemented abstract members of AbstractCodeAnimation

		protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime) {
			Vector3 scale = Vector3.Lerp((Vector3)fromValue, (Vector3)toValue, normalizedTime);
			foreach (tk2dBaseSprite sprite in mSprites) {
				sprite.scale = scale;
			}
		}

		protected override void OnActivateAnimation(params object[] objs) {
			mSprites = objs.Select(obj => obj as tk2dBaseSprite).ToArray();
		}

		#endregion
	}
}
