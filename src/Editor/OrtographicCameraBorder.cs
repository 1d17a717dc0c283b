/*
 * A component that only stores a border color, yellow by default and editable in the inspector.
 */
using UnityEngine;


namespace peldador.Editor
{
	public class OrtographicCameraBorder : MonoBehaviour
	{
		public Color borderColor = Color.yellow;
		
	}
}
