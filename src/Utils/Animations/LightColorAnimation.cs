/*
 * Interpolates the color of a group of Light components between keyframed Color values. The lights
 * are stored when the animation is activated, and each Lerp call then assigns the same blended
 * color to every one of them.
 */
using System.Linq;
using UnityEngine;

namespace peldador.Utils.Animations
{
    public class LightColorAnimation : AbstractCodeAnimation
    {
        private Light[] mLights;

        public LightColorAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop) : base(keyTimes, keyValues, initialValue, loop) { }

        #region implemented abstract members of AbstractCodeAnimation

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            // Unboxing requires the keys to be boxed Color values; any other type throws
            // InvalidCastException.
            mLights.ForEach(light => light.color = Color.Lerp((Color)fromValue, (Color)toValue, normalizedTime));
        }

        protected override void OnActivateAnimation(params object[] objs)
        {
            mLights = objs.Select(obj => obj as Light).ToArray();
        }

        #endregion
    }
}
