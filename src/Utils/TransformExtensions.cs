using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Direct children in sibling order; grandchildren are not included.
        /// </summary>
        public static IEnumerable<Transform> GetChildren(this Transform transform)
        {
            var children = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }

            return children;
        }

        /// <summary>
        /// Finds a child by name; when recursive, the whole hierarchy below is searched, each child
        /// before its own children. Null when no descendant has that name.
        /// </summary>
        public static Transform FindChild(this Transform transform, string name, bool recursive)
        {
            foreach (Transform child in transform.GetChildren())
            {
                if (child.name == name)
                {
                    return child;
                }

                if (recursive)
                {
                    var found = child.FindChild(name, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The transform alone as a sequence (enumerating the transform itself gives its children).
        /// </summary>
        public static IEnumerable<Transform> AsEnumerable(this Transform transform)
        {
            return new Transform[] { transform };
        }

        /// <summary>
        /// Mirrors the transform on the given axes: their scale is made negative when flipped and
        /// positive when not, keeping its size, so calling it again with the same value changes
        /// nothing.
        /// </summary>
        public static void Flip(this Transform transform, Coordinate3D coordinates, bool flipped)
        {
            Vector3 scale = transform.localScale;
            float sign = flipped ? -1f : 1f;

            if ((coordinates & Coordinate3D.X) != 0)
            {
                scale.x = sign * Mathf.Abs(scale.x);
            }
            if ((coordinates & Coordinate3D.Y) != 0)
            {
                scale.y = sign * Mathf.Abs(scale.y);
            }
            if ((coordinates & Coordinate3D.Z) != 0)
            {
                scale.z = sign * Mathf.Abs(scale.z);
            }

            transform.localScale = scale;
        }

        /// <summary>
        /// World bounds of the renderers on the given transforms, one per renderer; transforms that
        /// draw nothing give none.
        /// </summary>
        public static IEnumerable<Bounds> GetBounds(this IEnumerable<Transform> transforms)
        {
            foreach (var transform in transforms)
            {
                foreach (var renderer in transform.GetComponents<Renderer>())
                {
                    yield return renderer.bounds;
                }
            }
        }
    }
}
