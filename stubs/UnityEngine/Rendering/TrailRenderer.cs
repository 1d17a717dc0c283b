// Stand-in for the Unity engine: TrailRenderer, a trail behind a moving object (not drawn).
using System;

namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		// Seconds a trail point lasts.
		public float time { get; set; } = 5f;
	}
}
