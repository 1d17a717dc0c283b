// Stand-in for the Unity engine: PlayerPrefs, the saved key-value store, kept as playerprefs.json in a folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Values are read lazily from the JSON file on first access and then kept in memory; Set and
	/// Delete calls change only that memory until Save rewrites the whole file. Unity instead keeps
	/// prefs in a platform store, such as the registry on Windows.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "playerprefs.json";
		private static string sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Peldador");
		// Each key holds an int, a float or a string; null until the file is read.
		private static Dictionary<string, object> sValues;

		// Where playerprefs.json is kept. Setting it drops what is in memory, so the next access reads that folder's file.
		public static string Folder {
			get { return sFolder; }
			// Unity's PlayerPrefs has no such property: where its store lives follows from the
			// project's company and product names.
			set {
				sFolder = value;
				sValues = null;
			}
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Values[key] = value;
		}

		public static void SetFloat(string key, float value) {
			Values[key] = value;
		}

		public static void SetString(string key, string value) {
			Values[key] = value ?? string.Empty;
		}

		public static void DeleteKey(string key) {
			Values.Remove(key);
		}

		public static void DeleteAll() {
			Values.Clear();
		}

		// Writes the file: {"ints": {...}, "floats": {...}, "strings": {...}}. Nothing to write if nothing was read.
		public static void Save() {
			if (sValues is null) {
				return;
			}
			JObject ints = new JObject();
			JObject floats = new JObject();
			JObject strings = new JObject();
			foreach (KeyValuePair<string, object> entry in sValues) {
				if (entry.Value is int) {
					ints[entry.Key] = (int)entry.Value;
				} else if (entry.Value is float) {
					floats[entry.Key] = (float)entry.Value;
				} else {
					strings[entry.Key] = (string)entry.Value;
				}
			}
			JObject file = new JObject();
			file["ints"] = ints;
			file["floats"] = floats;
			file["strings"] = strings;
			Directory.CreateDirectory(sFolder);
			string path = Path.Combine(sFolder, FileName);
			File.WriteAllText(path + ".tmp", file.ToString());
			File.Move(path + ".tmp", path, true);
		}

		private static Dictionary<string, object> Values {
			get {
				if (sValues is null) {
					sValues = Read(Path.Combine(sFolder, FileName));
				}
				return sValues;
			}
		}

		private static Dictionary<string, object> Read(string path) {
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(path)) {
				return values;
			}
			try {
				JObject file = JObject.Parse(File.ReadAllText(path));
				foreach (JProperty entry in Section(file, "ints")) {
					values[entry.Name] = (int)entry.Value;
				}
				foreach (JProperty entry in Section(file, "floats")) {
					values[entry.Name] = (float)entry.Value;
				}
				foreach (JProperty entry in Section(file, "strings")) {
					values[entry.Name] = (string)entry.Value;
				}
			} catch (Exception exception) when (exception is Newtonsoft.Json.JsonException || exception is FormatException || exception is InvalidCastException || exception is ArgumentException) {
				Debug.LogWarning("PlayerPrefs: " + path + " could not be read (" + exception.Message + "); starting empty.");
				values.Clear();
			}
			return values;
		}

		private static IEnumerable<JProperty> Section(JObject file, string name) {
			JObject section = file[name] as JObject;
			return section is null ? new JProperty[0] : section.Properties();
		}
	}
}
