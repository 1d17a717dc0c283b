using System.Linq;
using UnityEngine;

namespace peldador.Utils.Animations
{
    /// <summary>
    /// Fades the renderer material of every activated GameObject; key values are boxed float
    /// alphas and the colour channels are left alone.
    /// </summary>
    public class GameobjectAlphaAnimation : AbstractCodeAnimation
    {
        private IColorContainer[] mColorContainers;

        public GameobjectAlphaAnimation(float[] keyTimes, System.ValueType[] keyValues, System.ValueType initialValue, bool loop = false) : base(keyTimes, keyValues, initialValue, loop) { }

        #region implemented abstract members of AbstractCodeAnimation

        protected override void Lerp(System.ValueType fromValue, System.ValueType toValue, float normalizedTime)
        {
            float alpha = Mathf.Lerp((float)fromValue, (float)toValue, normalizedTime);

            for (int i = 0; i < mColorContainers.Length; i++)
            {
                Color color = mColorContainers[i].Color;
                color.a = alpha;
                mColorContainers[i].Color = color;
            }
        }

        /// <summary>
        /// Every object must be a GameObject with a Renderer.
        /// </summary>
        protected override void OnActivateAnimation(params object[] objs)
        {
            mColorContainers = objs.Select(obj => new GameObjectColorContainer((GameObject)obj)).ToArray();
        }

        #endregion
    }
}
