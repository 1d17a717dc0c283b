// Stand-in for the Unity engine: the asset serializer's rules, applied to the JSON files Resources reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	internal static class ResourceJson
	{
		internal static JsonSerializerSettings CreateSettings() {
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.ContractResolver = new EngineContractResolver();
			settings.SerializationBinder = new AnyAssemblyBinder();
			settings.TypeNameHandling = TypeNameHandling.Auto;
			settings.MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead;
			settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
			settings.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;
			settings.Converters.Add(new EngineObjectConverter());
			return settings;
		}

		// A new object from its JSON: of the type "$type" names, else of the requested type. A ScriptableObject gets
		// its Awake and OnEnable once its fields are set. Components and GameObjects cannot be read from files.
		// made, when given, learns of the object before its fields are read (so references back to it resolve).
		internal static Object CreateAsset(JObject json, Type requested, JsonSerializer serializer, string name, Action<Object> made) {
			Type type = requested;
			JToken typeName;
			if (json.TryGetValue("$type", out typeName)) {
				type = AnyAssemblyBinder.Resolve((string)typeName);
				json.Remove("$type");
				if (type is null) {
					throw new JsonSerializationException("No type named '" + (string)typeName + "' in any loaded assembly.");
				}
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface
				|| typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) {
				Debug.LogWarning("Resources: cannot make a " + type.FullName + " from JSON (" + name + "); name a concrete ScriptableObject type with \"$type\".");
				return null;
			}
			ScriptableObject asset = null;
			Object instance;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				asset = ScriptableObject.CreateUnstarted(type);
				instance = asset;
			} else {
				instance = (Object)Activator.CreateInstance(type, true);
			}
			instance.name = name;
			if (!(made is null)) {
				made(instance);
			}
			using (JsonReader reader = json.CreateReader()) {
				serializer.Populate(reader, instance);
			}
			if (!(asset is null)) {
				ScriptableObject.Wake(asset);
			}
			return instance;
		}
	}

	// Members as the engine saves them: fields only (public, or marked SerializeField; not NonSerialized, static or
	// readonly), in the class and its bases, under their own names. Engine value types (Vector3, Color...) also take
	// their settable properties. Framework types keep Newtonsoft's rules.
	internal sealed class EngineContractResolver : DefaultContractResolver
	{
		private const BindingFlags DeclaredMembers = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) {
			if (IsFramework(type)) {
				return base.CreateProperties(type, memberSerialization);
			}
			List<JsonProperty> properties = new List<JsonProperty>();
			HashSet<string> names = new HashSet<string>();
			for (Type current = type; !(current is null) && !MessageSet.IsEngineBase(current) && current != typeof(ValueType); current = current.BaseType) {
				foreach (FieldInfo field in current.GetFields(DeclaredMembers)) {
					if (Cloner.IsSaved(field) && names.Add(field.Name)) {
						properties.Add(Settable(CreateProperty(field, memberSerialization)));
					}
				}
				if (current.Assembly == typeof(Object).Assembly) {
					foreach (PropertyInfo property in current.GetProperties(DeclaredMembers)) {
						if (property.CanWrite && property.SetMethod.IsPublic && property.GetIndexParameters().Length == 0 && names.Add(property.Name)) {
							properties.Add(Settable(CreateProperty(property, memberSerialization)));
						}
					}
				}
			}
			return properties;
		}

		private static JsonProperty Settable(JsonProperty property) {
			property.Readable = true;
			property.Writable = true;
			property.Ignored = false;
			return property;
		}

		// The engine makes saved classes without calling a constructor with parameters.
		protected override JsonObjectContract CreateObjectContract(Type objectType) {
			JsonObjectContract contract = base.CreateObjectContract(objectType);
			if (contract.DefaultCreator is null && !objectType.IsAbstract && !objectType.IsInterface && !IsFramework(objectType)) {
				contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
				contract.DefaultCreatorNonPublic = false;
			}
			return contract;
		}

		private static bool IsFramework(Type type) {
			return type.Assembly == typeof(object).Assembly
				|| (!(type.Namespace is null) && (type.Namespace.StartsWith("System", StringComparison.Ordinal) || type.Namespace.StartsWith("Newtonsoft", StringComparison.Ordinal)));
		}
	}

	// A field holding an engine object: a string is a Resources path; a JSON object is a new ScriptableObject or data
	// object (its "name" taken as the object's name); null stays null.
	internal sealed class EngineObjectConverter : JsonConverter
	{
		public override bool CanWrite { get { return false; } }

		public override bool CanConvert(Type objectType) {
			return typeof(Object).IsAssignableFrom(objectType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			switch (reader.TokenType) {
				case JsonToken.Null:
					return null;
				case JsonToken.String:
					string path = (string)reader.Value;
					Object loaded = Resources.Load(path, objectType);
					if (loaded is null) {
						Debug.LogWarning("Resources: no " + objectType.Name + " at '" + path + "' (referenced from a JSON file).");
					}
					return loaded;
				case JsonToken.StartObject:
					JObject json = JObject.Load(reader);
					JToken name = json["name"];
					json.Remove("name");
					return ResourceJson.CreateAsset(json, objectType, serializer, name is null ? string.Empty : (string)name, null);
				default:
					throw new JsonSerializationException("An engine object is written as a Resources path, an object or null, not " + reader.TokenType + ".");
			}
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			throw new NotSupportedException();
		}
	}

	// Finds a type named "$type" in any loaded assembly, with or without its assembly name.
	internal sealed class AnyAssemblyBinder : ISerializationBinder
	{
		public Type BindToType(string assemblyName, string typeName) {
			Type type = Resolve(assemblyName is null ? typeName : typeName + ", " + assemblyName) ?? Resolve(typeName);
			if (type is null) {
				throw new JsonSerializationException("No type named '" + typeName + "' in any loaded assembly.");
			}
			return type;
		}

		public void BindToName(Type serializedType, out string assemblyName, out string typeName) {
			assemblyName = serializedType.Assembly.GetName().Name;
			typeName = serializedType.FullName;
		}

		internal static Type Resolve(string name) {
			try {
				return Type.GetType(name, FindAssembly, FindType, false);
			} catch (Exception exception) when (exception is ArgumentException || exception is System.IO.IOException || exception is BadImageFormatException) {
				return null;
			}
		}

		private static Assembly FindAssembly(AssemblyName name) {
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				if (string.Equals(assembly.GetName().Name, name.Name, StringComparison.OrdinalIgnoreCase)) {
					return assembly;
				}
			}
			try {
				return Assembly.Load(name);
			} catch (System.IO.IOException) {
				return null;
			}
		}

		private static Type FindType(Assembly assembly, string typeName, bool ignoreCase) {
			if (!(assembly is null)) {
				return assembly.GetType(typeName, false, ignoreCase);
			}
			return AppDomain.CurrentDomain.GetAssemblies()
				.Select(candidate => candidate.GetType(typeName, false, ignoreCase))
				.FirstOrDefault(type => !(type is null));
		}
	}
}
