// Stand-in for the Unity engine: SerializeField, which marks a private field as saved with its object.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
