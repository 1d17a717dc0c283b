// Stand-in for the Unity engine: Instantiate, which copies an object the way the engine's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags DeclaredFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// Deeper nesting of plain serializable classes is cut off, as the engine does.
		private const int MaxDepth = 10;
		private static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

		// A GameObject or component: its whole GameObject with children and components, at the root of the scene;
		// the copy of the component is returned for a component. Other objects: a copy of their fields.
		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation) {
			if (!Object.IsAlive(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject sourceRoot = original as GameObject;
			if (sourceRoot is null && original is Component) {
				sourceRoot = ((Component)original).mGameObject;
			}
			if (!(sourceRoot is null)) {
				GameObject copyRoot = CopyHierarchy(sourceRoot, copies);
				Transform copyTransform = copyRoot.transform;
				copyTransform.localPosition = placed ? position : sourceRoot.transform.position;
				copyTransform.localRotation = placed ? rotation : sourceRoot.transform.rotation;
				copyRoot.name = sourceRoot.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(copies)) {
					if (pair.Key is Component && !(pair.Key is Transform)) {
						CopyFields(pair.Key, pair.Value, copies, 0);
					}
				}
				Lifecycle.SyncTree(copyRoot);
				return copies[original];
			}
			Type type = original.GetType();
			ScriptableObject asset = original as ScriptableObject;
			Object copy = asset is null ? (Object)Activator.CreateInstance(type, true) : ScriptableObject.CreateUnstarted(type);
			copies[original] = copy;
			CopyFields(original, copy, copies, 0);
			copy.name = original.name + "(Clone)";
			if (!(asset is null)) {
				ScriptableObject.Wake((ScriptableObject)copy);
			}
			return copy;
		}

		// New objects and components (each made with its parameterless constructor), linked but with no messages run.
		private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(source.name);
			copy.mActiveSelf = source.mActiveSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isStatic = source.isStatic;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.mComponents) {
				if (component is Transform) {
					continue;
				}
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
				Behaviour behaviour = component as Behaviour;
				if (!(behaviour is null)) {
					((Behaviour)componentCopy).mEnabled = behaviour.mEnabled;
				}
				copy.Attach(componentCopy);
				copies[component] = componentCopy;
			}
			foreach (Transform child in source.transform.mChildren) {
				copy.transform.AttachChild(CopyHierarchy(child.mGameObject, copies).transform);
			}
			return copy;
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> copies, int depth) {
			foreach (FieldInfo field in FieldsOf(source.GetType())) {
				field.SetValue(target, CopyValue(field.GetValue(source), copies, depth));
			}
		}

		// References to objects copied here point to their copies, others stay; arrays, lists and plain serializable
		// classes are copied deeply; values and strings as they are.
		private static object CopyValue(object value, Dictionary<Object, Object> copies, int depth) {
			if (value is null) {
				return null;
			}
			Object obj = value as Object;
			if (!(obj is null)) {
				Object copy;
				return copies.TryGetValue(obj, out copy) ? copy : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string) {
				return value;
			}
			if (depth >= MaxDepth) {
				return type.IsValueType ? value : null;
			}
			Array array = value as Array;
			if (!(array is null)) {
				if (array.Rank != 1) {
					return value;
				}
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					arrayCopy.SetValue(CopyValue(array.GetValue(i), copies, depth + 1), i);
				}
				return arrayCopy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					listCopy.Add(CopyValue(item, copies, depth + 1));
				}
				return listCopy;
			}
			if (IsPlainSerializable(type)) {
				object copy = type.IsValueType || !(type.GetConstructor(DeclaredFields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) is null)
					? Activator.CreateInstance(type, true)
					: RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, copies, depth + 1);
				return copy;
			}
			return value;
		}

		// The fields a copy takes: those the engine saves (public, or marked SerializeField; not NonSerialized or
		// readonly; of a type it can save), in the class and its bases. Engine types (this assembly, standing in for
		// native state) give all their fields.
		private static FieldInfo[] FieldsOf(Type type) {
			FieldInfo[] fields;
			if (sFields.TryGetValue(type, out fields)) {
				return fields;
			}
			List<FieldInfo> found = new List<FieldInfo>();
			for (Type current = type; !(current is null) && !MessageSet.IsEngineBase(current) && current != typeof(ValueType); current = current.BaseType) {
				bool engineType = current.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in current.GetFields(DeclaredFields)) {
					if (field.IsLiteral) {
						continue;
					}
					if (engineType || IsSerialized(field)) {
						found.Add(field);
					}
				}
			}
			fields = found.ToArray();
			sFields[type] = fields;
			return fields;
		}

		private static bool IsSerialized(FieldInfo field) {
			return IsSaved(field) && IsSerializableType(field.FieldType, true);
		}

		// Public or marked SerializeField; not NonSerialized, static, readonly or constant.
		internal static bool IsSaved(FieldInfo field) {
			return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
				&& (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
		}

		private static bool IsSerializableType(Type type, bool allowCollection) {
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) {
				return true;
			}
			if (type.IsArray) {
				return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
			}
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly) {
				return true;
			}
			return IsPlainSerializable(type);
		}

		// A class or struct of the game's marked [Serializable]: saved field by field.
		private static bool IsPlainSerializable(Type type) {
			return !type.IsAbstract && !type.IsInterface && !typeof(Delegate).IsAssignableFrom(type)
				&& type.IsDefined(typeof(SerializableAttribute), false)
				&& type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly
				&& (type.Namespace is null || !type.Namespace.StartsWith("System", StringComparison.Ordinal));
		}
	}
}
