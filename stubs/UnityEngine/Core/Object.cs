// Stand-in for the Unity engine: Object, the base of everything the engine owns (names, destruction, copies, lookups).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int sNextInstanceId;
		// Every object made and not yet destroyed, in the order of creation (destroyed ones are dropped at the end of a frame).
		internal static readonly List<Object> sLiveObjects = new List<Object>();

		private readonly int mInstanceId;
		private string mName = string.Empty;
		internal bool mIsDestroyed;

		public Object() {
			mInstanceId = ++sNextInstanceId;
			sLiveObjects.Add(this);
		}

		// A component shares its GameObject's name.
		public string name {
			get {
				Component component = this as Component;
				if (!(component is null) && !(component.mGameObject is null)) {
					return component.mGameObject.name;
				}
				return mName;
			}
			set {
				Component component = this as Component;
				if (!(component is null) && !(component.mGameObject is null)) {
					component.mGameObject.name = value;
				} else {
					mName = value;
				}
			}
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other) {
			Object otherObject = other as Object;
			if (otherObject is null && !(other is null)) {
				return false;
			}
			return this == otherObject;
		}

		public override int GetHashCode() {
			return mInstanceId;
		}

		internal static bool IsAlive(Object obj) {
			return !(obj is null) && !obj.mIsDestroyed;
		}

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aAlive = IsAlive(a);
			bool bAlive = IsAlive(b);
			if (!aAlive || !bAlive) {
				return aAlive == bAlive;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object obj) {
			return IsAlive(obj);
		}

		// Destroyed at the end of the frame.
		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		// Destroyed at the end of the first frame at least delay seconds (scaled time) from now.
		public static void Destroy(Object obj, float delay) {
			if (IsAlive(obj)) {
				Lifecycle.ScheduleDestroy(obj, delay);
			}
		}

		public static Object Instantiate(Object original) {
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		// Keeps a root GameObject (or a component's GameObject) when a level loads.
		public static void DontDestroyOnLoad(Object target) {
			GameObject gameObject = target as GameObject;
			if (gameObject is null && target is Component) {
				gameObject = ((Component)target).mGameObject;
			}
			if (!(gameObject is null)) {
				gameObject.mKeepOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (Object obj in sLiveObjects) {
				if (obj is T && IsFindable(obj)) {
					return (T)obj;
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (Object obj in sLiveObjects) {
				if (obj is T && IsFindable(obj)) {
					found.Add((T)obj);
				}
			}
			return found.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (Object obj in sLiveObjects) {
				if (type.IsInstanceOfType(obj) && IsFindable(obj)) {
					found.Add(obj);
				}
			}
			return found.ToArray();
		}

		// Live, and for GameObjects and components: in the scene (not a registered prefab) and active in the hierarchy.
		private static bool IsFindable(Object obj) {
			if (obj.mIsDestroyed) {
				return false;
			}
			GameObject gameObject = obj as GameObject;
			if (obj is Component) {
				gameObject = ((Component)obj).mGameObject;
			}
			if (!(gameObject is null)) {
				return !gameObject.mIsDestroyed && gameObject.activeInHierarchy && !gameObject.IsAsset;
			}
			return !(obj is Component);
		}
	}
}
