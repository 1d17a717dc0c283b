// Stand-in for the Unity engine: Light, a light's colour and intensity (nothing is lit).
using System;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}
}
