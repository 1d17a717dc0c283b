/*
 * Scales a Bounds component-wise by a Vector3.
 */
using UnityEngine;

namespace peldador.Utils
{
    public static class BoundsExtensions
    {
        public static Bounds Multiply(this Bounds bounds, Vector3 scale)
        {
            // The center is scaled as well as the size, so the box scales about the world origin
            // and not about its own center: center (2,0,0), size (2,2,2) times (2,1,1) gives
            // center (4,0,0), size (4,2,2).
            Vector3 center = new Vector3(
                bounds.center.x * scale.x,
                bounds.center.y * scale.y,
                bounds.center.z * scale.z
            );
            
            Vector3 size = new Vector3(
                bounds.size.x * scale.x,
                bounds.size.y * scale.y,
                bounds.size.z * scale.z
            );

            return new Bounds(center, size);
        }
    }
}
