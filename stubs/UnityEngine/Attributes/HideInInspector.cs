// Stand-in for the Unity engine: HideInInspector, which hides a member from the editor's inspector.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute
	{
	}
}
