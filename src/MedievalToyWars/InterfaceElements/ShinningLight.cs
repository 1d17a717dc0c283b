/*
 * Empty component that adds no fields or behaviour to MonoBehaviour.
 */
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class ShinningLight : MonoBehaviour
	{

	}
}
