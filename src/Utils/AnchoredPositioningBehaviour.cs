using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Places its object against its parent, so an interface keeps its layout on any screen shape.
	/// The parent's area is the view of its Camera when it carries one (the layer object), else the
	/// bounds of what the parent itself draws. On each axis an external anchor other than Free puts
	/// the object outside that area, against the named side; Free puts it inside, by the internal
	/// anchor. Offset, in world units, is added last. Nothing moves until Commit, which
	/// LayerManager calls for every anchor of a layer once the layer is in place.
	/// </summary>
	public class AnchoredPositioningBehaviour : MonoBehaviour
	{
		[SerializeField]
		private ExternalXAnchor _referenceAnchorForX;
		[SerializeField]
		private InternalXAnchor _internalAnchorForX = InternalXAnchor.Center;
		[SerializeField]
		private ExternalYAnchor _referenceAnchorForY;
		[SerializeField]
		private InternalYAnchor _internalAnchorForY = InternalYAnchor.Middle;
		[SerializeField]
		private Vector2 _offset;
		
		public ExternalYAnchor ReferenceAnchorForY {
			get {
				return this._referenceAnchorForY;
			}
			set {
				this._referenceAnchorForY = value;
			}
		}
		
		public InternalYAnchor InternalAnchorForY {
			get {
				return this._internalAnchorForY;
			}
			set {
				this._internalAnchorForY = value;
			}
		}
		
		public Vector2 Offset {
			get {
				return this._offset;
			}
			set {
				this._offset = value;
			}
		}
		
		/// <summary>
		/// The object is measured with its children, inactive ones too, and taken to be centred on
		/// its position. Example: a 1 unit high object with a Free external anchor under a 2 unit
		/// high view centred at y = 210, internal anchor Top and an offset y of -0.1 goes to
		/// y = 211 - 0.5 - 0.1 = 210.4.
		/// </summary>
		public void Commit ()
		{
			Transform parent = this.transform.parent;
			Camera camera = parent.GetComponent<Camera> ();
			Vector3 referenceCenter = parent.position;
			Vector3 referenceSize = camera != null ? camera.GetOrtographicDrawingSize () : parent.gameObject.GetSize ();
			Vector3 size = this.gameObject.GetSize (true, true);
			Vector3 position = this.transform.position;
			
			float referenceLeft = referenceCenter.x - referenceSize.x / 2.0f;
			float referenceRight = referenceCenter.x + referenceSize.x / 2.0f;
			float referenceBottom = referenceCenter.y - referenceSize.y / 2.0f;
			float referenceTop = referenceCenter.y + referenceSize.y / 2.0f;
			
			switch (this._referenceAnchorForX) {
				case ExternalXAnchor.Left:
					position.x = referenceRight + size.x / 2.0f;
					break;
				case ExternalXAnchor.Right:
					position.x = referenceLeft - size.x / 2.0f;
					break;
				default:
					switch (this._internalAnchorForX) {
						case InternalXAnchor.Right:
							position.x = referenceLeft + size.x / 2.0f;
							break;
						case InternalXAnchor.Left:
							position.x = referenceRight - size.x / 2.0f;
							break;
						default:
							position.x = referenceCenter.x;
							break;
					}
					break;
			}
			
			switch (this._referenceAnchorForY) {
				case ExternalYAnchor.Bottom:
					position.y = referenceTop + size.y / 2.0f;
					break;
				case ExternalYAnchor.Top:
					position.y = referenceBottom - size.y / 2.0f;
					break;
				default:
					switch (this._internalAnchorForY) {
						case InternalYAnchor.Top:
							position.y = referenceTop - size.y / 2.0f;
							break;
						case InternalYAnchor.Bottom:
							position.y = referenceBottom + size.y / 2.0f;
							break;
						default:
							position.y = referenceCenter.y;
							break;
					}
					break;
			}
			
			this.transform.position = new Vector3 (position.x + this._offset.x, position.y + this._offset.y, position.z);
		}
	}
}
