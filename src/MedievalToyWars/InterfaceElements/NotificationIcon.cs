/*
 * Empty component: declares no fields or methods of its own.
 */
using peldador.NewToyWars.Serializables;
using peldador.Utils.Animations;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class NotificationIcon : MonoBehaviour
	{
	}
}
