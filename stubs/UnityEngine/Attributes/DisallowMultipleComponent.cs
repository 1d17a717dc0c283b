// Stand-in for the Unity engine: DisallowMultipleComponent, which allows one component of a type per GameObject in the editor.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
