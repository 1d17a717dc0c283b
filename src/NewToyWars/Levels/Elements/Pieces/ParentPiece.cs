/*
 * Running moves this object under the serialized parent transform, and undoing moves it back under
 * the parent it had when run.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	[DisallowMultipleComponent()]
	public class ParentPiece : BasePiece
	{
		[SerializeField]
		private Transform _parentToAttach;
		
		private Transform mOldParent;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void CustomizedUndo()
		{
			transform.parent = mOldParent;
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			mOldParent = transform.parent;
			
			// Assigning Transform.parent keeps the world position; a null field moves the object
			// to the scene root.
			transform.parent = _parentToAttach;
		}
	}
}
