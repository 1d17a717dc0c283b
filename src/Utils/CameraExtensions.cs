/*
 * Computes the world-space width and height that an orthographic camera shows.
 */
using UnityEngine;

namespace peldador.Utils
{
    public static class CameraExtensions
    {
        public static Vector3 GetOrtographicDrawingSize(this Camera camera)
        {
            if (camera != null)
            {
                // orthographicSize is half the visible height, so a size of 5 with aspect 1.6
                // gives 10 tall and 16 wide, with z left at 0.
                float height = camera.orthographicSize * 2f;
                float width = height * camera.aspect;

                return new Vector3(width, height);
            }
            
            // A null camera gives a zero vector instead of throwing.
            return new Vector3();
        }
    }
}
