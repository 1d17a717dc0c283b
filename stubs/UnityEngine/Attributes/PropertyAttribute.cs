// Stand-in for the Unity engine: PropertyAttribute, the base of attributes that editor drawers bind to.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		protected PropertyAttribute() {
		}
	}
}
