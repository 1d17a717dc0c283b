/*
 * Draws a rectangle's four edges as gizmo lines in the plane at depth z. For example,
 * Rect(0,0,2,1) yields lines (0,0)-(2,0), (0,0)-(0,1), (2,0)-(2,1) and (0,1)-(2,1).
 */
using UnityEngine;

namespace peldador.Editor
{
	public static class GizmoExtensions
	{
		public static void Draw2DRectangle(Rect rect, float z = 0)
		{
			Gizmos.DrawLine(new Vector3(rect.x, rect.y, z), new Vector3(rect.x + rect.width, rect.y, z));
			Gizmos.DrawLine(new Vector3(rect.x, rect.y, z), new Vector3(rect.x, rect.y + rect.height, z));
			Gizmos.DrawLine(new Vector3(rect.x + rect.width, rect.y, z), new Vector3(rect.x + rect.width, rect.y + rect.height, z));
			Gizmos.DrawLine(new Vector3(rect.x , rect.y + rect.height, z), new Vector3(rect.x + rect.width, rect.y + rect.height, z));
		}
	}
}
