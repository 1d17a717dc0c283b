// Stand-in for the Unity engine: the script life cycle, destruction and messages sent by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The message methods of one script type, found by name in the type and its base classes, private ones too.
	internal sealed class MessageSet
	{
		private const BindingFlags DeclaredMethods = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<Type, MessageSet> sSets = new Dictionary<Type, MessageSet>();
		private static readonly Dictionary<(Type, string, Type), MethodInfo> sLookups = new Dictionary<(Type, string, Type), MethodInfo>();

		internal MethodInfo Awake;
		internal MethodInfo OnEnable;
		internal MethodInfo Start;
		internal MethodInfo Update;
		internal MethodInfo LateUpdate;
		internal MethodInfo FixedUpdate;
		internal MethodInfo OnDisable;
		internal MethodInfo OnDestroy;
		internal MethodInfo OnApplicationPause;
		internal MethodInfo OnApplicationFocus;
		internal MethodInfo OnApplicationQuit;

		internal static MessageSet For(Type type) {
			MessageSet set;
			if (!sSets.TryGetValue(type, out set)) {
				set = new MessageSet();
				set.Awake = Find(type, "Awake", null);
				set.OnEnable = Find(type, "OnEnable", null);
				set.Start = Find(type, "Start", null);
				set.Update = Find(type, "Update", null);
				set.LateUpdate = Find(type, "LateUpdate", null);
				set.FixedUpdate = Find(type, "FixedUpdate", null);
				set.OnDisable = Find(type, "OnDisable", null);
				set.OnDestroy = Find(type, "OnDestroy", null);
				set.OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool));
				set.OnApplicationFocus = Find(type, "OnApplicationFocus", typeof(bool));
				set.OnApplicationQuit = Find(type, "OnApplicationQuit", null);
				sSets[type] = set;
			}
			return set;
		}

		// The method of the most derived class that declares one: with one parameter taking the argument type (when
		// argumentType is given), else without parameters.
		internal static MethodInfo Find(Type type, string name, Type argumentType) {
			var key = (type, name, argumentType);
			MethodInfo found;
			if (sLookups.TryGetValue(key, out found)) {
				return found;
			}
			for (Type current = type; !(current is null) && !IsEngineBase(current); current = current.BaseType) {
				MethodInfo withoutParameter = null;
				MethodInfo withParameter = null;
				foreach (MethodInfo method in current.GetMethods(DeclaredMethods)) {
					if (method.Name != name || method.IsGenericMethodDefinition) {
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 0) {
						withoutParameter = method;
					} else if (parameters.Length == 1 && !(argumentType is null) && parameters[0].ParameterType.IsAssignableFrom(argumentType)) {
						withParameter = method;
					}
				}
				found = withParameter ?? withoutParameter;
				if (!(found is null)) {
					break;
				}
			}
			sLookups[key] = found;
			return found;
		}

		internal static bool IsEngineBase(Type type) {
			return type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component)
				|| type == typeof(ScriptableObject) || type == typeof(Object) || type == typeof(object);
		}
	}

	internal static class Lifecycle
	{
		// Every script made and not yet destroyed, in the order they were added (destroyed ones are dropped each frame).
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		// Scripts that woke and wait for their Start, in the order their Awake began: a scene's script starts
		// before the objects its Awake made.
		private static readonly List<MonoBehaviour> sStartQueue = new List<MonoBehaviour>();
		private static readonly HashSet<MonoBehaviour> sQueued = new HashSet<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, double>> sPendingDestroys = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<MethodInfo, bool> sTakesArgument = new Dictionary<MethodInfo, bool>();

		// The object and everything below it, parents before children.
		internal static List<GameObject> Subtree(GameObject root) {
			List<GameObject> nodes = new List<GameObject>();
			AddSubtree(root.transform, nodes);
			return nodes;
		}

		private static void AddSubtree(Transform node, List<GameObject> nodes) {
			nodes.Add(node.mGameObject);
			foreach (Transform child in node.mChildren) {
				AddSubtree(child, nodes);
			}
		}

		// Brings every script below root in line with its active state.
		internal static void SyncTree(GameObject root) {
			if (root is null || root.mIsDestroyed) {
				return;
			}
			foreach (GameObject node in Subtree(root)) {
				foreach (Component component in node.mComponents.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (!(behaviour is null)) {
						Sync(behaviour);
					}
				}
			}
		}

		// Awake the first time the script's GameObject is active in the hierarchy; OnEnable when it is active and the
		// script enabled; OnDisable when either stops. An inactive GameObject's coroutines stop.
		internal static void Sync(MonoBehaviour behaviour) {
			GameObject gameObject = behaviour.mGameObject;
			if (behaviour.mIsDestroyed || behaviour.mIsDestroying || gameObject is null || gameObject.mIsDestroying) {
				return;
			}
			bool active = gameObject.activeInHierarchy && !gameObject.IsAsset;
			if (active && !behaviour.mAwoken) {
				behaviour.mAwoken = true;
				if (sQueued.Add(behaviour)) {
					sStartQueue.Add(behaviour);
				}
				Send(behaviour, behaviour.Messages.Awake, null);
				if (behaviour.mIsDestroyed || behaviour.mIsDestroying) {
					return;
				}
				// As Unity does while a script initializes, just after its Awake.
				Send(behaviour, behaviour.Messages.OnApplicationPause, false);
				active = gameObject.activeInHierarchy && !gameObject.IsAsset;
			}
			bool running = active && behaviour.mEnabled;
			if (running && !behaviour.mEnableSent) {
				behaviour.mEnableSent = true;
				Send(behaviour, behaviour.Messages.OnEnable, null);
			} else if (!running && behaviour.mEnableSent) {
				behaviour.mEnableSent = false;
				Send(behaviour, behaviour.Messages.OnDisable, null);
			}
			if (!active) {
				CoroutineRunner.StopAll(behaviour);
			}
		}

		// Start for each script enabled and active that has not started; scripts started meanwhile start too.
		internal static void RunPendingStarts() {
			for (int round = 0; round < 100 && sStartQueue.Count > 0; round++) {
				MonoBehaviour[] queued = sStartQueue.ToArray();
				sStartQueue.Clear();
				List<MonoBehaviour> waiting = new List<MonoBehaviour>();
				bool started = false;
				foreach (MonoBehaviour behaviour in queued) {
					if (behaviour.mIsDestroyed || behaviour.mStarted) {
						sQueued.Remove(behaviour);
					} else if (behaviour.mEnableSent) {
						sQueued.Remove(behaviour);
						behaviour.mStarted = true;
						started = true;
						Send(behaviour, behaviour.Messages.Start, null);
					} else {
						waiting.Add(behaviour);
					}
				}
				sStartQueue.InsertRange(0, waiting);
				if (!started) {
					break;
				}
			}
		}

		// Runs one message (Update, LateUpdate, FixedUpdate) on every started script that is enabled and active.
		internal static void RunFrameMessage(Func<MessageSet, MethodInfo> pick) {
			foreach (MonoBehaviour behaviour in sBehaviours.ToArray()) {
				if (behaviour.mStarted && behaviour.mEnableSent && !behaviour.mIsDestroyed) {
					MethodInfo method = pick(behaviour.Messages);
					if (!(method is null)) {
						Send(behaviour, method, null);
					}
				}
			}
		}

		// Sends an application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every script
		// that has woken on a GameObject active in the hierarchy.
		internal static void SendToAll(Func<MessageSet, MethodInfo> pick, object argument) {
			foreach (MonoBehaviour behaviour in sBehaviours.ToArray()) {
				if (behaviour.mAwoken && !behaviour.mIsDestroyed && behaviour.mGameObject.activeInHierarchy && !behaviour.mGameObject.IsAsset) {
					MethodInfo method = pick(behaviour.Messages);
					if (!(method is null)) {
						Send(behaviour, method, argument);
					}
				}
			}
		}

		// Calls a message method, passing the argument when it takes one. An exception is logged, as the engine does,
		// and does not stop the frame. A method that returns an IEnumerator runs as a coroutine.
		internal static void Send(Object target, MethodInfo method, object argument) {
			if (method is null) {
				return;
			}
			bool takesArgument;
			if (!sTakesArgument.TryGetValue(method, out takesArgument)) {
				takesArgument = method.GetParameters().Length == 1;
				sTakesArgument[method] = takesArgument;
			}
			object[] arguments = takesArgument ? new object[] { argument } : null;
			object result;
			try {
				result = method.Invoke(target, arguments);
			} catch (TargetInvocationException exception) {
				Debug.LogException(exception.InnerException ?? exception);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour behaviour = target as MonoBehaviour;
			if (!(routine is null) && !(behaviour is null)) {
				behaviour.StartCoroutine(routine);
			}
		}

		// SendMessage and BroadcastMessage: every script on the given GameObjects active in the hierarchy that has a
		// method of that name (with no parameter, or one taking the value), enabled or not.
		internal static void SendMessage(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options) {
			Type argumentType = value is null ? null : value.GetType();
			int receivers = 0;
			foreach (GameObject gameObject in targets) {
				if (gameObject.mIsDestroyed || !gameObject.activeInHierarchy) {
					continue;
				}
				foreach (Component component in gameObject.mComponents.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour is null || behaviour.mIsDestroyed) {
						continue;
					}
					MethodInfo method = MessageSet.Find(behaviour.GetType(), methodName, argumentType ?? typeof(object));
					if (!(method is null)) {
						receivers++;
						Send(behaviour, method, value);
					}
				}
			}
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			sPendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.sTime + delay));
		}

		// At the end of a frame: destroys what is due, and what those destructions ask for in turn.
		internal static void ProcessDestroys() {
			for (int round = 0; round < 100 && sPendingDestroys.Count > 0; round++) {
				KeyValuePair<Object, double>[] pending = sPendingDestroys.ToArray();
				sPendingDestroys.Clear();
				List<KeyValuePair<Object, double>> later = new List<KeyValuePair<Object, double>>();
				bool destroyed = false;
				foreach (KeyValuePair<Object, double> entry in pending) {
					if (!Object.IsAlive(entry.Key)) {
						continue;
					}
					if (entry.Value <= Time.sTime + Time.Epsilon) {
						DestroyNow(entry.Key);
						destroyed = true;
					} else {
						later.Add(entry);
					}
				}
				sPendingDestroys.InsertRange(0, later);
				if (!destroyed) {
					break;
				}
			}
		}

		internal static void DestroyNow(Object obj) {
			if (!Object.IsAlive(obj)) {
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (!(gameObject is null)) {
				DestroyGameObject(gameObject);
			} else if (obj is Transform) {
				Debug.LogError("Destroying the Transform component is not allowed; destroy its GameObject instead.");
			} else if (obj is Component) {
				DestroyComponent((Component)obj);
			} else {
				ScriptableObject asset = obj as ScriptableObject;
				if (!(asset is null)) {
					MessageSet messages = MessageSet.For(asset.GetType());
					Send(asset, messages.OnDisable, null);
					Send(asset, messages.OnDestroy, null);
				}
				obj.mIsDestroyed = true;
			}
		}

		// OnDisable on every enabled script below it, then OnDestroy on every script that woke, then all of it is gone.
		private static void DestroyGameObject(GameObject root) {
			if (root.mIsDestroying) {
				return;
			}
			List<GameObject> nodes = Subtree(root);
			foreach (GameObject node in nodes) {
				node.mIsDestroying = true;
				foreach (Component component in node.mComponents) {
					component.mIsDestroying = true;
				}
			}
			foreach (GameObject node in nodes) {
				foreach (Component component in node.mComponents.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (!(behaviour is null) && behaviour.mEnableSent) {
						behaviour.mEnableSent = false;
						Send(behaviour, behaviour.Messages.OnDisable, null);
					}
				}
			}
			foreach (GameObject node in nodes) {
				foreach (Component component in node.mComponents.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (!(behaviour is null) && behaviour.mAwoken) {
						Send(behaviour, behaviour.Messages.OnDestroy, null);
					}
				}
			}
			root.transform.DetachFromParent();
			foreach (GameObject node in nodes) {
				foreach (Component component in node.mComponents) {
					Forget(component);
				}
				node.mIsDestroyed = true;
			}
		}

		private static void DestroyComponent(Component component) {
			if (component.mIsDestroying) {
				return;
			}
			component.mIsDestroying = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (!(behaviour is null)) {
				if (behaviour.mEnableSent) {
					behaviour.mEnableSent = false;
					Send(behaviour, behaviour.Messages.OnDisable, null);
				}
				if (behaviour.mAwoken) {
					Send(behaviour, behaviour.Messages.OnDestroy, null);
				}
			}
			component.mGameObject.mComponents.Remove(component);
			Forget(component);
		}

		private static void Forget(Component component) {
			component.mIsDestroyed = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (!(behaviour is null)) {
				CoroutineRunner.StopAll(behaviour);
				CoroutineRunner.CancelInvokes(behaviour, null);
			}
		}

		// Drops destroyed objects from the registries.
		internal static void Compact() {
			Object.sLiveObjects.RemoveAll(obj => obj.mIsDestroyed);
			sBehaviours.RemoveAll(behaviour => behaviour.mIsDestroyed);
		}

		// Destroys every object at once (scripts get OnDisable and OnDestroy) and forgets all pending work.
		// Prefabs (registered asset roots) are assets, not scene objects: they stay whole, so a pool
		// made from one before the reset can still copy it.
		internal static void Reset() {
			foreach (Object obj in Object.sLiveObjects.ToArray()) {
				GameObject gameObject = obj as GameObject;
				if (!(gameObject is null) && gameObject.transform.mParent is null && !gameObject.mIsAssetRoot) {
					DestroyNow(gameObject);
				}
			}
			foreach (Object obj in Object.sLiveObjects.ToArray()) {
				if (IsPartOfAsset(obj)) {
					continue;
				}
				DestroyNow(obj);
				obj.mIsDestroyed = true;
			}
			Object.sLiveObjects.Clear();
			sBehaviours.Clear();
			sStartQueue.Clear();
			sQueued.Clear();
			sPendingDestroys.Clear();
		}

		private static bool IsPartOfAsset(Object obj) {
			GameObject gameObject = obj as GameObject;
			Component component = obj as Component;
			if (!(component is null)) {
				gameObject = component.gameObject;
			}
			return !(gameObject is null) && gameObject.IsAsset;
		}
	}
}
