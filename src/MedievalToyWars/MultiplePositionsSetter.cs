using System;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Holds, for one layout, named groups of local positions set in the inspector; switching to a
	/// group moves each of its objects to the position the group keeps for it. Group names are the
	/// names of the callers' position enums (KingChatOkPositions, StoreTabsPositions...).
	/// </summary>
	public class MultiplePositionsSetter : MonoBehaviour
	{
		/// <summary>
		/// One object of a group and the local position it takes there.
		/// </summary>
		[Serializable]
		public class PositionedObject
		{
			[SerializeField]
			private Transform _target;

			[SerializeField]
			private Vector3 _localPosition;

			public Transform Target { get { return _target; } }

			public Vector3 LocalPosition { get { return _localPosition; } }
		}

		/// <summary>
		/// A layout: its name and the objects it places.
		/// </summary>
		[Serializable]
		public class PositionsGroup
		{
			[SerializeField]
			private string _name;

			[SerializeField]
			private PositionedObject[] _positions;

			public string Name { get { return _name; } }

			public PositionedObject[] Positions { get { return _positions; } }
		}

		[SerializeField]
		private PositionsGroup[] _groups;

		/// <summary>
		/// Objects not in the group keep their place; a name no group has moves nothing.
		/// </summary>
		public void SetPositionsOfGroup(string groupName)
		{
			foreach (PositionsGroup group in _groups) {
				if (group.Name == groupName) {
					foreach (PositionedObject positionedObject in group.Positions) {
						positionedObject.Target.localPosition = positionedObject.LocalPosition;
					}
				}
			}
		}
	}
}
