/*
 * Exposes the material color of a GameObject's Renderer through IColorContainer.
 */
using UnityEngine;

namespace peldador.Utils
{
    public class GameObjectColorContainer : IColorContainer
    {
        private GameObject mGameObject;

        public GameObjectColorContainer(GameObject gameObject)
        {
            mGameObject = gameObject;
        }

        public Color Color
        {
            // Renderer.material gives this object its own material instance, so changing the color
            // does not affect other objects that share the same material; a missing Renderer
            // throws NullReferenceException.
            get { return mGameObject.GetComponent<Renderer>().material.color; }
            set { mGameObject.GetComponent<Renderer>().material.color = value; }
        }
    }
}
