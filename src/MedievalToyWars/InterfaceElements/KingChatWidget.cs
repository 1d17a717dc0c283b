/*
 * Base for content shown inside a king chat; Setup receives the input receiver.
 */
using UnityEngine;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public abstract class KingChatWidget : MonoBehaviour
	{
		public abstract void Setup( IInputReceivable inputReceivable );
	}
}
