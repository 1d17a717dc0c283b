// Stand-in for the Unity engine: BoxCollider, a box collider with a local centre and size.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		private Vector3 mCenter = Vector3.zero;
		private Vector3 mSize = Vector3.one;

		// In the transform's local space.
		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mSize; } set { mSize = value; } }

		public override Bounds bounds {
			get {
				return WorldBox(mCenter, mSize);
			}
		}
	}
}
