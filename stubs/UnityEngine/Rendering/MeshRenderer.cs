// Stand-in for the Unity engine: MeshRenderer, the renderer of a mesh.
using System;

namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
