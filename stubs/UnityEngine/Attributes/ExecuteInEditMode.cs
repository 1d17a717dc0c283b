// Stand-in for the Unity engine: ExecuteInEditMode, which runs a script in the editor too.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
