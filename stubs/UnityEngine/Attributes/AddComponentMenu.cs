// Stand-in for the Unity engine: AddComponentMenu, the editor menu path of a component.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		private readonly string mMenuName;

		public AddComponentMenu(string menuName) {
			mMenuName = menuName;
		}

		public string componentMenu { get { return mMenuName; } }
	}
}
