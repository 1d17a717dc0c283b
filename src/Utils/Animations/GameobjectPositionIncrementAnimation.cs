/*
 * Moves a group of GameObjects by a keyframed Vector3 offset that is measured from where each
 * object stood when the animation was activated. OnActivateAnimation records the targets and their
 * starting positions in matching arrays, and each Lerp call adds the interpolated offset to each
 * starting position. Objects can therefore start in different places and still move by the same
 * amount.
 */
using System.Linq;
using System;
using UnityEngine;

namespace peldador.Utils.Animations
{
    public class GameobjectPositionIncrementAnimation : AbstractCodeAnimation
    {
        private GameObject[] mGameobjects;
        /// <summary>
        /// World positions captured at activation, index-aligned with mGameobjects; they are read
        /// on every Lerp call and never updated afterwards.
        /// </summary>
        private Vector3[] mOriginalPositions;

        public GameobjectPositionIncrementAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

        #region implemented abstract members of AbstractCodeAnimation

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            Vector3 originalVector = (Vector3)fromValue;
            Vector3 targetVector = (Vector3)toValue;
            
            Vector3 resultVector = Vector3.Lerp(originalVector, targetVector, normalizedTime);
            
            // A NaN component skips the whole write for this call, so no object is moved by a
            // partial offset.
            if (!float.IsNaN(resultVector.x) && !float.IsNaN(resultVector.y) && !float.IsNaN(resultVector.z))
            {
                for (int i = 0; i < mGameobjects.Length; i++)
                {
                    // Offset is from the activation position, not the current one, so offsets
                    // never accumulate across frames, and a zero component puts that axis back at
                    // its activation position. Example: original x 2, result x 0.5 gives x 2.5.
                    float newX = mOriginalPositions[i].x + resultVector.x;
                    float newY = mOriginalPositions[i].y + resultVector.y;
                    float newZ = mOriginalPositions[i].z + resultVector.z;

                    mGameobjects[i].transform.position = new Vector3(newX, newY, newZ);
                }
            }
        }
        
        protected override void OnActivateAnimation(params object[] objs)
        {
            mGameobjects = objs.Select(obj => obj as GameObject).ToArray();
            // The positions are captured at this point, so moving an object after activation does
            // not change where its offsets start from.
            mOriginalPositions = mGameobjects.Select(gameObj => gameObj.transform.position).ToArray();
        }

        #endregion
    }
}
