/*
 * Interpolates the intensity of a group of Light components between keyframed float values. The
 * lights are stored when the animation is activated, and each Lerp call then gives every one of
 * them the same blended intensity.
 */
using System.Linq;
using UnityEngine;

namespace peldador.Utils.Animations
{
    public class LightIntensityAnimation : AbstractCodeAnimation
    {
        private Light[] mLights;

        public LightIntensityAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop) : base(keyTimes, keyValues, initialValue, loop) { }

        #region implemented abstract members of AbstractCodeAnimation

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            // Unboxing needs boxed float keys exactly; a boxed int or double throws
            // InvalidCastException.
            mLights.ForEach(light => light.intensity = Mathf.Lerp((float)fromValue, (float)toValue, normalizedTime));
        }

        protected override void OnActivateAnimation(params object[] objs)
        {
            mLights = objs.Select(obj => obj as Light).ToArray();
        }

        #endregion
    }
}
