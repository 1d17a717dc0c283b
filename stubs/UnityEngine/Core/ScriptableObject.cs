// Stand-in for the Unity engine: ScriptableObject, a data object that lives outside the scene.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject {
			return (T)CreateInstance(typeof(T));
		}

		// Runs its Awake and OnEnable, as a new instance does.
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject instance = CreateUnstarted(type);
			Wake(instance);
			return instance;
		}

		internal static ScriptableObject CreateUnstarted(Type type) {
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}

		// Awake and OnEnable, once its fields are set.
		internal static void Wake(ScriptableObject instance) {
			MessageSet messages = MessageSet.For(instance.GetType());
			Lifecycle.Send(instance, messages.Awake, null);
			Lifecycle.Send(instance, messages.OnEnable, null);
		}
	}
}
