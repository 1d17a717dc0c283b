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
