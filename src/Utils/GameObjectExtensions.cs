/*
 * Provides GameObject helpers for measuring combined bounds, finding the camera that renders an
 * object and toggling the visibility of its renderers.
 */
using System.Linq;
using UnityEngine;

namespace peldador.Utils
{
    public static class GameObjectExtensions
    {
        public static Vector3 GetSize(this GameObject obj, bool recursive = false, bool includeInactive = false)
        {
            // GetComponentsInChildren includes obj's own transform, so the recursive case also
            // covers the root object.
            var transforms = recursive
                ? obj.GetComponentsInChildren<Transform>(includeInactive)
                : obj.transform.AsEnumerable();

            if (transforms != null && transforms.Count() > 0)
            {
                var bounds = transforms.GetBounds().ToArray();
                if (bounds.Length > 0)
                {
                    var result = bounds[0];
                    // Encapsulate grows the first box to cover each of the others; for example,
                    // boxes centered at 0 and 3 on x, each of size 2, combine to size 5.
                    for (int i = 1; i < bounds.Length; i++)
                    {
                        result.Encapsulate(bounds[i]);
                    }

                    return result.size;
                }
            }

            // The Vector2 converts implicitly to a zero Vector3.
            return Vector2.zero;
        }
        
        public static Camera GetParentCamera(this GameObject obj, bool includeInactive = false)
        {
            // The search starts at obj itself and moves up through its parents, so index 0 is the
            // nearest camera.
            var cameras = obj.GetComponentsInParent<Camera>(includeInactive);
            if (cameras.Length > 0)
            {
                return cameras[0];
            }
            
            // Camera.main is null when no enabled camera is tagged MainCamera.
            return Camera.main;
        }
        
        public static void SetVisibility(this GameObject gameObject, bool visible)
        {
            // Renderers under inactive children are not returned, so their enabled state stays
            // unchanged.
            Renderer[] renderer = gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderer.Length; i++)
            {
                renderer[i].enabled = visible;
            }
        }
    }
}
