// Stand-in for the Unity engine: Transform, a GameObject's place in the hierarchy and its position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		private Vector3 mLocalPosition = Vector3.zero;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;

		internal Transform() {
		}

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }

		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }

		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 position {
			get { return mParent is null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// The scale in the world, taken axis by axis (rotated parents are not skewed).
		public Vector3 lossyScale {
			get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		// Setting it keeps the world position, rotation and scale.
		public Transform parent {
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public Transform root {
			get {
				Transform current = this;
				while (!(current.mParent is null)) {
					current = current.mParent;
				}
				return current;
			}
		}

		public int childCount { get { return mChildren.Count; } }

		public void SetParent(Transform newParent) {
			SetParent(newParent, true);
		}

		// Moving under a new parent can make objects active or inactive in the hierarchy, which runs their messages.
		public void SetParent(Transform newParent, bool worldPositionStays) {
			if (ReferenceEquals(newParent, mParent)) {
				return;
			}
			for (Transform ancestor = newParent; !(ancestor is null); ancestor = ancestor.mParent) {
				if (ReferenceEquals(ancestor, this)) {
					Debug.LogError("Transform.SetParent: " + name + " cannot be put under itself or its own child.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (!(mParent is null)) {
				mParent.mChildren.Remove(this);
			}
			mParent = newParent;
			if (!(newParent is null)) {
				newParent.mChildren.Add(this);
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				mLocalScale = newParent is null ? worldScale : Divide(worldScale, newParent.lossyScale);
			}
			Lifecycle.SyncTree(mGameObject);
		}

		// Links a child without moving it or running messages (used while copying a hierarchy).
		internal void AttachChild(Transform child) {
			child.mParent = this;
			mChildren.Add(child);
		}

		internal void DetachFromParent() {
			if (!(mParent is null)) {
				mParent.mChildren.Remove(this);
				mParent = null;
			}
		}

		public Transform GetChild(int index) {
			return mChildren[index];
		}

		// A direct child by name; a name with slashes is a path down through children.
		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in current.mChildren) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if (next is null) {
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 inParent = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, point);
			return mParent is null ? inParent : mParent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 inParent = mParent is null ? point : mParent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition), mLocalScale);
		}

		// Axis by axis; an axis scaled to zero maps to zero.
		private static Vector3 Divide(Vector3 value, Vector3 scale) {
			return new Vector3(
				scale.x == 0f ? 0f : value.x / scale.x,
				scale.y == 0f ? 0f : value.y / scale.y,
				scale.z == 0f ? 0f : value.z / scale.z);
		}

		internal string PathFromRoot() {
			return mParent is null ? name : mParent.PathFromRoot() + "/" + name;
		}

		// The children at the time of the call, so the loop may reparent or destroy them.
		public IEnumerator GetEnumerator() {
			return mChildren.ToArray().GetEnumerator();
		}
	}
}
