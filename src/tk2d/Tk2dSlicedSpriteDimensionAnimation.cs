using System.Linq;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Sets the dimensions (in sprite pixels) of every activated sliced sprite to the interpolated key value, so it
	/// stretches without scaling its borders; key values are boxed Vector2.
	/// </summary>
	public class Tk2dSlicedSpriteDimensionAnimation : AbstractCodeAnimation {
		private tk2dSlicedSprite[] mSlicedSprites;

		public Tk2dSlicedSpriteDimensionAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

		#region implemented abstract members of AbstractCodeAnimation

		protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime) {
			Vector2 dimensions = Vector2.Lerp((Vector2)fromValue, (Vector2)toValue, normalizedTime);
			foreach (tk2dSlicedSprite slicedSprite in mSlicedSprites) {
				slicedSprite.dimensions = dimensions;
			}
		}

		protected override void OnActivateAnimation(params object[] objs) {
			mSlicedSprites = objs.Select(obj => obj as tk2dSlicedSprite).ToArray();
		}

		#endregion
	}
}
