/*
 * Pooled marker attached to a parent at a given offset.
 */
using UnityEngine;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[PoolElementDescriptor( "Prefabs/Interface/NextLevelIndicator", 5 )]
	public class NextLevelIndicator : MonoBehaviour
	{
		public void Place( Transform parent, Vector2 offset )
		{
			Vector3 size = gameObject.GetSize();
			
			transform.parent = parent;
			// Raised by half its height so its bottom sits on the offset.
			transform.localPosition = new Vector3 ( offset.x, offset.y + ( size.y / 2f ), -1f );
		}
	}
}
