// Stand-in for the Unity engine: Animator, which here only records the state it was told to play.
using System;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// The last state name given to Play, or null.
		public string currentStateName { get; private set; }

		public void Play(string stateName) {
			currentStateName = stateName;
		}
	}
}
