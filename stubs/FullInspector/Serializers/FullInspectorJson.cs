// Stand-in for FullInspector's loading (its FullSerializer-backed restore of BaseScriptableObject and BaseBehavior
// state): rules added to UnityEngine.Resources.SerializerSettings, installed when this assembly loads, so that the JSON
// files Resources reads fill FullInspector objects as FullInspector would. On top of the engine's rules (public and
// [SerializeField] fields, "$type" for a polymorphic value), FullInspector objects and the plain classes they hold also
// take their public auto-properties (get-only ones too), and call ISerializationCallbacks around the read. Any
// dictionary is read from an array of {"Key": .., "Value": ..} pairs (keys of any type, "$type" allowed on either), or
// from a JSON object when its keys are strings, numbers or enum names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using FullInspector.Serializers.FullSerializer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FullInspector.Internal
{
	internal static class FullInspectorJson
	{
		[ModuleInitializer]
		internal static void Install() {
			JsonSerializerSettings settings = Resources.SerializerSettings;
			if (!(settings.ContractResolver is FullInspectorContractResolver)) {
				settings.ContractResolver = new FullInspectorContractResolver(settings.ContractResolver ?? new DefaultContractResolver());
			}
			foreach (JsonConverter converter in settings.Converters) {
				if (converter is KeyValueDictionaryConverter) {
					return;
				}
			}
			settings.Converters.Add(new KeyValueDictionaryConverter());
		}
	}

	// The engine's contracts, with FullInspector's extra members added to the types it serializes.
	internal sealed class FullInspectorContractResolver : IContractResolver
	{
		private const BindingFlags DeclaredMembers = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly FullSerializerMetadata sMetadata = new FullSerializerMetadata();
		private readonly IContractResolver mEngine;
		private readonly Dictionary<Type, JsonContract> mContracts = new Dictionary<Type, JsonContract>();

		internal FullInspectorContractResolver(IContractResolver engine) {
			mEngine = engine;
		}

		public JsonContract ResolveContract(Type type) {
			lock (mContracts) {
				JsonContract contract;
				if (!mContracts.TryGetValue(type, out contract)) {
					contract = mEngine.ResolveContract(type);
					JsonObjectContract objectContract = contract as JsonObjectContract;
					if (!(objectContract is null) && IsFullInspectorType(type)) {
						AddProperties(objectContract, type);
						AddCallbacks(objectContract, type);
					}
					mContracts[type] = contract;
				}
				return contract;
			}
		}

		// FullInspector's bases and their subclasses; plain classes and structs of the game (what they hold).
		private static bool IsFullInspectorType(Type type) {
			if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
				return !(FullInspectorBase(type) is null);
			}
			return type.Assembly != typeof(object).Assembly && type.Assembly != typeof(UnityEngine.Object).Assembly
				&& (type.Namespace is null || !(type.Namespace.StartsWith("System", StringComparison.Ordinal) || type.Namespace.StartsWith("Newtonsoft", StringComparison.Ordinal)));
		}

		private static Type FullInspectorBase(Type type) {
			for (Type current = type; !(current is null); current = current.BaseType) {
				if (current.IsGenericType) {
					Type definition = current.GetGenericTypeDefinition();
					if (definition == typeof(BaseScriptableObject<>) || definition == typeof(BaseBehavior<>)) {
						return current;
					}
				}
			}
			return null;
		}

		// Public auto-properties (through their backing field, so get-only ones too) and properties marked with an
		// opt-in mark, in the class and its bases below FullInspector's and the engine's, unless opted out.
		private static void AddProperties(JsonObjectContract contract, Type type) {
			Type stop = FullInspectorBase(type);
			for (Type current = type; !(current is null) && current != stop && current != typeof(object) && current != typeof(ValueType)
				&& current.Assembly != typeof(UnityEngine.Object).Assembly; current = current.BaseType) {
				foreach (PropertyInfo property in current.GetProperties(DeclaredMembers)) {
					if (property.GetIndexParameters().Length > 0 || !(contract.Properties.GetProperty(property.Name, StringComparison.Ordinal) is null)) {
						continue;
					}
					FieldInfo backing = current.GetField("<" + property.Name + ">k__BackingField", DeclaredMembers);
					MethodInfo getter = property.GetGetMethod(true);
					if (getter is null || getter.IsStatic || IsMarked(backing, sMetadata.SerializationOptOutAnnotationTypes)) {
						continue;
					}
					bool optedIn = IsMarked(property, sMetadata.SerializationOptInAnnotationTypes);
					if (!(optedIn || (getter.IsPublic && !(backing is null))) || (backing is null && !property.CanWrite)) {
						continue;
					}
					JsonProperty added = new JsonProperty();
					added.PropertyName = property.Name;
					added.UnderlyingName = property.Name;
					added.DeclaringType = current;
					added.PropertyType = property.PropertyType;
					added.ValueProvider = backing is null ? new ReflectionValueProvider(property) : new ReflectionValueProvider(backing);
					added.AttributeProvider = new ReflectionAttributeProvider(property);
					added.Readable = true;
					added.Writable = true;
					contract.Properties.AddProperty(added);
				}
			}
		}

		private static bool IsMarked(MemberInfo member, Type[] marks) {
			if (member is null) {
				return false;
			}
			foreach (Type mark in marks) {
				if (member.IsDefined(mark, true)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only the two deserialize callbacks are hooked here; OnBeforeSerialize and
		/// OnAfterSerialize, which FullInspector's ISerializationCallbacks also declares and
		/// FullInspector calls around saving, are not called by this reading path.
		/// </summary>
		private static void AddCallbacks(JsonObjectContract contract, Type type) {
			if (typeof(ISerializationCallbacks).IsAssignableFrom(type)) {
				contract.OnDeserializingCallbacks.Add((target, context) => ((ISerializationCallbacks)target).OnBeforeDeserialize());
				contract.OnDeserializedCallbacks.Add((target, context) => ((ISerializationCallbacks)target).OnAfterDeserialize());
			}
		}
	}

	// A dictionary from an array of {"Key": .., "Value": ..} pairs, or from an object whose names are the keys (for
	// string, number and enum keys). Reading only.
	internal sealed class KeyValueDictionaryConverter : JsonConverter
	{
		/// <summary>
		/// Unlike FullInspector, which saves its objects as well as loading them, this converter
		/// only reads; with CanWrite false, Newtonsoft writes dictionaries its own way instead of
		/// calling WriteJson.
		/// </summary>
		public override bool CanWrite {
			get { return false; }
		}

		public override bool CanConvert(Type objectType) {
			return !(DictionaryInterface(objectType) is null);
		}

		// Not Newtonsoft's own JObject, which is also a dictionary.
		private static Type DictionaryInterface(Type type) {
			if (!(type.Namespace is null) && type.Namespace.StartsWith("Newtonsoft", StringComparison.Ordinal)) {
				return null;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)) {
				return type;
			}
			if (type.IsInterface || type.IsAbstract) {
				return null;
			}
			foreach (Type implemented in type.GetInterfaces()) {
				if (implemented.IsGenericType && implemented.GetGenericTypeDefinition() == typeof(IDictionary<,>)) {
					return implemented;
				}
			}
			return null;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (reader.TokenType == JsonToken.Null) {
				return null;
			}
			Type[] arguments = DictionaryInterface(objectType).GetGenericArguments();
			Type keyType = arguments[0];
			Type valueType = arguments[1];
			Type made = objectType.IsInterface ? typeof(Dictionary<,>).MakeGenericType(arguments) : objectType;
			object dictionary = Activator.CreateInstance(made, true);
			MethodInfo add = typeof(ICollection<>).MakeGenericType(typeof(KeyValuePair<,>).MakeGenericType(arguments)).GetMethod("Add");
			ConstructorInfo pair = typeof(KeyValuePair<,>).MakeGenericType(arguments).GetConstructor(arguments);
			Action<object, object> store = (key, value) => {
				if (key is null) {
					throw new JsonSerializationException("A " + Describe(keyType) + " key is null at " + reader.Path + ".");
				}
				try {
					add.Invoke(dictionary, new[] { pair.Invoke(new[] { key, value }) });
				} catch (TargetInvocationException exception) when (exception.InnerException is ArgumentException) {
					throw new JsonSerializationException("The key " + key + " is given twice at " + reader.Path + ".", exception.InnerException);
				}
			};
			if (reader.TokenType == JsonToken.StartArray) {
				JArray pairs = JArray.Load(reader);
				foreach (JToken entry in pairs) {
					JObject entryObject = entry as JObject;
					if (entryObject is null) {
						throw new JsonSerializationException("A dictionary entry is written as {\"Key\": .., \"Value\": ..}, not " + entry.Type + ", at " + entry.Path + ".");
					}
					store(Read(entryObject["Key"], keyType, serializer), Read(entryObject["Value"], valueType, serializer));
				}
				return dictionary;
			}
			if (reader.TokenType != JsonToken.StartObject) {
				throw new JsonSerializationException("A dictionary is written as an array of {\"Key\": .., \"Value\": ..} pairs or an object, not " + reader.TokenType + ", at " + reader.Path + ".");
			}
			while (reader.Read() && reader.TokenType != JsonToken.EndObject) {
				if (reader.TokenType == JsonToken.Comment) {
					continue;
				}
				string name = (string)reader.Value;
				reader.Read();
				if (name == "$type") {
					continue;
				}
				store(KeyFromName(name, keyType, reader.Path), serializer.Deserialize(reader, valueType));
			}
			return dictionary;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			throw new NotSupportedException();
		}

		private static object Read(JToken token, Type type, JsonSerializer serializer) {
			if (token is null) {
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			using (JsonReader tokenReader = token.CreateReader()) {
				return serializer.Deserialize(tokenReader, type);
			}
		}

		private static object KeyFromName(string name, Type keyType, string path) {
			Type type = Nullable.GetUnderlyingType(keyType) ?? keyType;
			if (type == typeof(string) || type == typeof(object)) {
				return name;
			}
			try {
				if (type.IsEnum) {
					return Enum.Parse(type, name, true);
				}
				if (type.IsPrimitive || type == typeof(decimal)) {
					return Convert.ChangeType(name, type, CultureInfo.InvariantCulture);
				}
			} catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is OverflowException) {
				throw new JsonSerializationException("'" + name + "' is not a " + Describe(keyType) + " key, at " + path + ".", exception);
			}
			throw new JsonSerializationException("A dictionary keyed by " + Describe(keyType) + " is written as an array of {\"Key\": .., \"Value\": ..} pairs, at " + path + ".");
		}

		private static string Describe(Type type) {
			return type.FullName ?? type.Name;
		}
	}
}
