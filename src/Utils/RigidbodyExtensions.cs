using UnityEngine;

namespace peldador.Utils
{
    public static class RigidbodyExtensions
    {
        /// <summary>
        /// Keeps the body in its xy plane: z position frozen, and only rotation about z left free.
        /// </summary>
        public static void Set2DMode(this Rigidbody rigidbody)
        {
            rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        }
    }
}
