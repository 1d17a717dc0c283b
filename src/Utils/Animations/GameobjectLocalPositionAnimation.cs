/*
 * Sets the local position of each GameObject passed to OnActivateAnimation to one interpolated key
 * value, on the chosen axes only. Lerp reads the array that activation stores, so activation must
 * come first.
 */
using System.Linq;
using UnityEngine;

namespace peldador.Utils.Animations
{
    /// <summary>
    /// Drives the local position of every activated GameObject to the same interpolated key value,
    /// on the chosen axes only; the other axes keep what each object has.
    /// </summary>
    public class GameobjectLocalPositionAnimation : AbstractCodeAnimation
    {
        private GameObject[] mGameobjects;
        /// <summary>
        /// Bit flags; an axis not set keeps each object's own value.
        /// </summary>
        private Coordinate3D mCoordinates;

        public GameobjectLocalPositionAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop, Coordinate3D coordinates) : base(keyTimes, keyValues, initialValue, loop)
        {
            mCoordinates = coordinates;
        }

        #region implemented abstract members of AbstractCodeAnimation

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            // Vector3.Lerp clamps time to 0..1: from (0,0,0) to (10,4,0) at 0.5 gives (5,2,0), and
            // with only X set, x becomes 5 while y and z stay.
            Vector3 resultVector = Vector3.Lerp((Vector3)fromValue, (Vector3)toValue, normalizedTime);

            for (int i = 0; i < mGameobjects.Length; i++)
            {
                Vector3 localPosition = mGameobjects[i].transform.localPosition;
                mGameobjects[i].transform.localPosition = new Vector3(
                    (mCoordinates & Coordinate3D.X) != 0 ? resultVector.x : localPosition.x,
                    (mCoordinates & Coordinate3D.Y) != 0 ? resultVector.y : localPosition.y,
                    (mCoordinates & Coordinate3D.Z) != 0 ? resultVector.z : localPosition.z);
            }
        }

        protected override void OnActivateAnimation(params object[] objs)
        {
            // An argument that is not a GameObject becomes a null entry here.
            mGameobjects = objs.Select(obj => obj as GameObject).ToArray();
        }

        #endregion
    }
}
