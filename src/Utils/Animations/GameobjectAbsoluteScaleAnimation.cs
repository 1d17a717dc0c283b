using System.Linq;
using UnityEngine;

namespace peldador.Utils.Animations
{
    /// <summary>
    /// Sets the local scale of every activated GameObject to the interpolated key value itself,
    /// whatever scale the object had (GameobjectRelativeScaleAnimation multiplies it instead).
    /// </summary>
    public class GameobjectAbsoluteScaleAnimation : AbstractCodeAnimation
    {
        private GameObject[] mGameobjects;

        public GameobjectAbsoluteScaleAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

        #region implemented abstract members of AbstractCodeAnimation

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            Vector3 resultVector = Vector3.Lerp((Vector3)fromValue, (Vector3)toValue, normalizedTime);

            for (int i = 0; i < mGameobjects.Length; i++)
            {
                mGameobjects[i].transform.localScale = resultVector;
            }
        }

        protected override void OnActivateAnimation(params object[] objs)
        {
            mGameobjects = objs.Select(obj => obj as GameObject).ToArray();
        }

        #endregion
    }
}
