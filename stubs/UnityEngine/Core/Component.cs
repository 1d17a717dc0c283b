// Stand-in for the Unity engine: Component and Behaviour, the parts a GameObject holds.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;
		// Set while its destruction runs, so activation changes no longer reach it.
		internal bool mIsDestroying;

		/// <summary>
		/// No check for destruction here, unlike Unity, where reading gameObject from a destroyed
		/// component throws MissingReferenceException.
		/// </summary>
		public GameObject gameObject { get { return mGameObject; } }

		public Transform transform { get { return mGameObject is null ? null : mGameObject.transform; } }

		public Component GetComponent(Type type) {
			return mGameObject.GetComponent(type);
		}

		public T GetComponent<T>() {
			return mGameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return mGameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() {
			return mGameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return mGameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			return mGameObject.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>() {
			return mGameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false) {
			return mGameObject.GetComponentsInParent<T>(includeInactive);
		}

		public void SendMessage(string methodName) {
			mGameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			mGameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			mGameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName) {
			mGameObject.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			mGameObject.BroadcastMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			mGameObject.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		// A script turned on or off gets OnEnable or OnDisable when its GameObject is active in the hierarchy.
		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value) {
					return;
				}
				mEnabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (!(behaviour is null)) {
					Lifecycle.Sync(behaviour);
				}
			}
		}
	}
}
