/*
 * Drives the world position of a group of GameObjects from keyframed Vector3 values supplied
 * through the base animation class. OnActivateAnimation stores the targets, and each later Lerp
 * call writes one interpolated position to every one of them, so activation has to happen before
 * the first Lerp.
 */
using System.Linq;
using UnityEngine;

namespace peldador.Utils.Animations
{
    public class GameobjectPositionAnimation : AbstractCodeAnimation
    {
        private GameObject[] mGameobjects;

        public GameobjectPositionAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

        #region implemented abstract members of AbstractCodeAnimation

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            Vector3 originalVector = (Vector3)fromValue;
            Vector3 targetVector = (Vector3)toValue;

            Vector3 resultVector = Vector3.Lerp(originalVector, targetVector, normalizedTime);

            // If any component is NaN, the write is skipped for this call and every object keeps
            // its previous position.
            if (!float.IsNaN(resultVector.x) && !float.IsNaN(resultVector.y) && !float.IsNaN(resultVector.z))
            {
                for (int i = 0; i < mGameobjects.Length; i++)
                {
                    mGameobjects[i].transform.position = resultVector;
                }
            }
        }

        protected override void OnActivateAnimation(params object[] objs)
        {
            // Replaces any earlier target set; every later Lerp call writes to this array.
            mGameobjects = objs.Select(obj => obj as GameObject).ToArray();
        }

        #endregion
    }
}
