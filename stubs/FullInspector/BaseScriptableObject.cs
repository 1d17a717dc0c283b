// Stand-in for FullInspector's BaseScriptableObject<TSerializer>: a ScriptableObject whose members FullInspector
// serializes. Resources fills it from JSON with FullInspector's rules (see Serializers/FullInspectorJson.cs).
using UnityEngine;

namespace FullInspector
{
	public abstract class BaseScriptableObject<TSerializer> : ScriptableObject
	{
	}
}
