using peldador.Utils;
using UnityEngine;


namespace peldador.MedievalToyWars.Views
{
    /// <summary>
    /// Reads the first tk2dTextMesh and the first tk2dSlicedSprite found on this object or its
    /// children, once in Awake, so popup code can reach a button's label and background. Both
    /// properties return null until Awake has run.
    /// </summary>
    public class PopupButton : MonoBehaviour
    {
        #region Fields.

        private tk2dTextMesh _mTextMesh;
        private tk2dSlicedSprite _mBackground;

        #endregion

        #region Properties.

        public tk2dTextMesh TextMesh
        {
            get { return _mTextMesh; }
        }

        public tk2dSlicedSprite Background
        {
            get { return _mBackground; }
        }

        #endregion

        #region MonoBehaviour.

        private void Awake()
        {
            _mTextMesh = GetComponentInChildren<tk2dTextMesh>();
            _mBackground = GetComponentInChildren<tk2dSlicedSprite>();
        }

        #endregion
    }
}
