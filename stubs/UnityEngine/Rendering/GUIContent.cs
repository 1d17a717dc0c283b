// Stand-in for the Unity engine: GUIContent, the text of an editor or GUI label.
using System;

namespace UnityEngine
{
	public class GUIContent
	{
		public GUIContent() : this(string.Empty) {
		}

		public GUIContent(string text) {
			this.text = text;
		}

		public string text { get; set; }
	}
}
