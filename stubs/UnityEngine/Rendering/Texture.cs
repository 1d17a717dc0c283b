// Stand-in for the Unity engine: Texture, an image asset that a material draws with (no pixels are kept).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
