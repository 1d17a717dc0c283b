/*
 * Scales a group of GameObjects by keyframed Vector3 factors applied to each object's own local
 * scale at activation. This lets objects of different sizes grow or shrink by the same proportion.
 * OnActivateAnimation records the targets and their base scales, and each Lerp call interpolates
 * between the two key factors, each multiplied by that object's base scale.
 */
using System.Linq;
using UnityEngine;

namespace peldador.Utils.Animations
{
    public class GameobjectRelativeScaleAnimation : AbstractCodeAnimation
    {
        private GameObject[] mGameobjects;
        /// <summary>
        /// Local scales captured at activation, index-aligned with mGameobjects, and used as the
        /// multiplier on every Lerp call.
        /// </summary>
        private Vector3[] mBaseScales;

        public GameobjectRelativeScaleAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false)
            : base(keyTimes, keyValues, initialValue, loop) { }

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            Vector3 baseVector = (Vector3)fromValue;
            Vector3 targetVector = (Vector3)toValue;

            for (int i = 0; i < mGameobjects.Length; i++)
            {
                // For example, a base x of 2 with key factors 1 and 1.5 at time 0.5 gives Lerp(2,
                // 3, 0.5) = 2.5.
                float resultX = Mathf.Lerp(baseVector.x * mBaseScales[i].x, targetVector.x * mBaseScales[i].x, normalizedTime);
                float resultY = Mathf.Lerp(baseVector.y * mBaseScales[i].y, targetVector.y * mBaseScales[i].y, normalizedTime);
                float resultZ = Mathf.Lerp(baseVector.z * mBaseScales[i].z, targetVector.z * mBaseScales[i].z, normalizedTime);

                // The NaN check is made per object, so one object with a NaN result is skipped
                // while the others are still updated.
                if (!float.IsNaN(resultX) && !float.IsNaN(resultY) && !float.IsNaN(resultZ))
                {
                    mGameobjects[i].transform.localScale = new Vector3(resultX, resultY, resultZ);
                }
            }
        }

        protected override void OnActivateAnimation(params object[] objs)
        {
            mGameobjects = objs.Select(obj => obj as GameObject).ToArray();
            mBaseScales = mGameobjects.Select(text => text.transform.localScale).ToArray();
        }
    }
}
