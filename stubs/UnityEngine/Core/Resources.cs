// Stand-in for the Unity engine: Resources, assets loaded by path (objects the host registers, and JSON files).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> sRegistered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		// Where <path>.json files are looked for.
		public static string RootFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		// How the files are read: the engine's field rules, "$type" naming the type of a polymorphic value (looked up
		// in every loaded assembly), and a reference to an engine object written as its Resources path (or, for a
		// ScriptableObject or a data object such as an AudioClip, inline as a JSON object). Stand-ins of plug-ins may
		// add converters.
		public static JsonSerializerSettings SerializerSettings { get; set; } = ResourceJson.CreateSettings();

		// As the editor ships prefabs. A registered GameObject becomes a prefab: out of the scene (not found, not
		// updated, kept across level loads) and its scripts never run, while its copies (Instantiate) are ordinary
		// objects. Build it inactive, so its scripts do not wake, and activate it after registering when its copies
		// should start active.
		public static void Register(string path, Object obj) {
			GameObject gameObject = obj as GameObject;
			if (!(gameObject is null)) {
				gameObject.transform.DetachFromParent();
				gameObject.mIsAssetRoot = true;
				Lifecycle.SyncTree(gameObject);
			}
			sRegistered[Normalize(path)] = obj;
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		// A registered object, else <RootFolder>/<path>.json (read once, then kept until Engine.Reset); null when
		// neither exists or the object is not of the type. From a registered GameObject, a component type (or an
		// interface) gives its component.
		public static Object Load(string path, Type systemTypeInstance) {
			string key = Normalize(path);
			Object found;
			if (!sRegistered.TryGetValue(key, out found) || !Object.IsAlive(found)) {
				if (!sCache.TryGetValue(key, out found) || !Object.IsAlive(found)) {
					found = ReadFile(key, systemTypeInstance);
					if (found is null) {
						return null;
					}
				}
			}
			if (systemTypeInstance.IsInstanceOfType(found)) {
				return found;
			}
			GameObject gameObject = found as GameObject;
			if (!(gameObject is null) && (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsInterface)) {
				return gameObject.GetComponent(systemTypeInstance);
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		// Everything of the type in the folder and its subfolders, files and registered objects, in path order.
		public static T[] LoadAll<T>(string path) where T : Object {
			string folder = Normalize(path);
			SortedSet<string> paths = new SortedSet<string>(StringComparer.Ordinal);
			string directory = Path.Combine(RootFolder, folder);
			if (Directory.Exists(directory)) {
				foreach (string file in Directory.GetFiles(directory, "*.json", SearchOption.AllDirectories)) {
					string relative = Path.GetRelativePath(RootFolder, file);
					paths.Add(Normalize(relative.Substring(0, relative.Length - ".json".Length)));
				}
			}
			foreach (string key in sRegistered.Keys) {
				if (folder.Length == 0 || string.Equals(key, folder, StringComparison.OrdinalIgnoreCase)
					|| key.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase)) {
					paths.Add(key);
				}
			}
			List<T> found = new List<T>();
			foreach (string key in paths) {
				T loaded = Load<T>(key);
				if (!(loaded is null)) {
					found.Add(loaded);
				}
			}
			return found.ToArray();
		}

		// Nothing is held that could be released: an operation already done.
		public static AsyncOperation UnloadUnusedAssets() {
			return new AsyncOperation(true);
		}

		internal static void Reset() {
			sRegistered.Clear();
			sCache.Clear();
		}

		private static string Normalize(string path) {
			return (path ?? string.Empty).Replace('\\', '/').Trim('/');
		}

		private static Object ReadFile(string key, Type requested) {
			string file = Path.Combine(RootFolder, key.Replace('/', Path.DirectorySeparatorChar) + ".json");
			if (key.Length == 0 || !File.Exists(file)) {
				return null;
			}
			// Cached as soon as it is made, so files that refer to each other get the same objects.
			try {
				JObject json = JObject.Parse(File.ReadAllText(file));
				return ResourceJson.CreateAsset(json, requested, JsonSerializer.Create(SerializerSettings), Path.GetFileName(key), made => sCache[key] = made);
			} catch (JsonException exception) {
				sCache.Remove(key);
				throw new InvalidDataException("Resources: cannot read " + file + ": " + exception.Message, exception);
			}
		}
	}
}
