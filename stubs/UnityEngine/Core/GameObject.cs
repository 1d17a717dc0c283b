// Stand-in for the Unity engine: GameObject, a named node of the scene that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		private readonly Transform mTransform;
		internal bool mActiveSelf = true;
		// Set by DontDestroyOnLoad: a root object so marked survives level loads.
		internal bool mKeepOnLoad;
		// Set on the root of a hierarchy registered with Resources: a prefab, outside the scene, whose scripts never run.
		internal bool mIsAssetRoot;
		// Set while its destruction runs, so activation changes no longer reach it.
		internal bool mIsDestroying;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			mTransform = new Transform();
			Attach(mTransform);
		}

		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type componentType in components) {
				AddComponent(componentType);
			}
		}

		public Transform transform { get { return mTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy {
			get {
				for (Transform current = mTransform; !(current is null); current = current.mParent) {
					if (!current.mGameObject.mActiveSelf) {
						return false;
					}
				}
				return true;
			}
		}

		public bool isStatic { get; set; }

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		internal bool IsAsset { get { return mTransform.root.mGameObject.mIsAssetRoot; } }

		// Activating runs Awake and OnEnable of the scripts below that become active; deactivating runs OnDisable
		// and stops their coroutines.
		public void SetActive(bool value) {
			if (mActiveSelf == value) {
				return;
			}
			mActiveSelf = value;
			Lifecycle.SyncTree(this);
		}

		// Engine components of which a GameObject holds one at most.
		private static readonly Type[] sSingleEngineComponents = {
			typeof(Rigidbody), typeof(Renderer), typeof(Camera), typeof(Animator), typeof(ParticleSystem), typeof(Light)
		};

		// Adds the types named by RequireComponent first; the new script gets Awake and OnEnable at once when this
		// object is active in the hierarchy. A second component of a kind allowed once (DisallowMultipleComponent,
		// or an engine one such as Rigidbody) is refused with a warning, and null returned.
		public Component AddComponent(Type componentType) {
			if (componentType == typeof(Transform)) {
				return mTransform;
			}
			for (Type kind = componentType; !(kind is null) && !MessageSet.IsEngineBase(kind); kind = kind.BaseType) {
				if ((kind.IsDefined(typeof(DisallowMultipleComponent), false) || Array.IndexOf(sSingleEngineComponents, kind) >= 0)
					&& !(GetComponent(kind) is null)) {
					Debug.LogWarning("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
					return null;
				}
			}
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				AddRequired(required.m_Type0);
				AddRequired(required.m_Type1);
				AddRequired(required.m_Type2);
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (!(behaviour is null)) {
				Lifecycle.Sync(behaviour);
			}
			return component;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		private void AddRequired(Type requiredType) {
			if (requiredType != null && !requiredType.IsAbstract && !requiredType.IsInterface && GetComponent(requiredType) is null) {
				AddComponent(requiredType);
			}
		}

		// Adds a component without running any of its messages.
		internal void Attach(Component component) {
			component.mGameObject = this;
			mComponents.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (!(behaviour is null)) {
				Lifecycle.sBehaviours.Add(behaviour);
			}
		}

		public Component GetComponent(Type type) {
			foreach (Component component in mComponents) {
				if (type.IsInstanceOfType(component)) {
					return component;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component component in mComponents) {
				if (component is T) {
					found.Add((T)(object)component);
				}
			}
			return found.ToArray();
		}

		// This object and its children, depth first; only those active in the hierarchy.
		public T GetComponentInChildren<T>() {
			foreach (GameObject node in Lifecycle.Subtree(this)) {
				if (node.activeInHierarchy) {
					Component component = node.GetComponent(typeof(T));
					if (!(component is null)) {
						return (T)(object)component;
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> found = new List<T>();
			foreach (Component component in ComponentsInChildren(typeof(T), includeInactive)) {
				found.Add((T)(object)component);
			}
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			return ComponentsInChildren(type, includeInactive).ToArray();
		}

		private List<Component> ComponentsInChildren(Type type, bool includeInactive) {
			List<Component> found = new List<Component>();
			foreach (GameObject node in Lifecycle.Subtree(this)) {
				if (includeInactive || node.activeInHierarchy) {
					foreach (Component component in node.mComponents) {
						if (type.IsInstanceOfType(component)) {
							found.Add(component);
						}
					}
				}
			}
			return found;
		}

		// This object, then its parents; only those active in the hierarchy.
		public T GetComponentInParent<T>() {
			for (Transform current = mTransform; !(current is null); current = current.mParent) {
				if (current.mGameObject.activeInHierarchy) {
					Component component = current.mGameObject.GetComponent(typeof(T));
					if (!(component is null)) {
						return (T)(object)component;
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false) {
			List<T> found = new List<T>();
			for (Transform current = mTransform; !(current is null); current = current.mParent) {
				if (includeInactive || current.mGameObject.activeInHierarchy) {
					found.AddRange(current.mGameObject.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Lifecycle.SendMessage(new GameObject[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName) {
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			BroadcastMessage(methodName, null, options);
		}

		// To the scripts of this object and of its children active in the hierarchy.
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Lifecycle.SendMessage(Lifecycle.Subtree(this), methodName, parameter, options);
		}

		// The first active object in the scene with that name; a name with slashes is a path from a root.
		public static GameObject Find(string name) {
			foreach (Object obj in sLiveObjects) {
				GameObject gameObject = obj as GameObject;
				if (!(gameObject is null) && !gameObject.mIsDestroyed && !gameObject.IsAsset && gameObject.activeInHierarchy) {
					if (name.IndexOf('/') < 0 ? gameObject.name == name : gameObject.transform.PathFromRoot() == name.TrimStart('/')) {
						return gameObject;
					}
				}
			}
			return null;
		}
	}
}
