// Stand-in for FullInspector's BaseBehavior<TSerializer>: a MonoBehaviour whose members FullInspector serializes. The
// fields are already in place when Awake runs (set by the scene, a test or Instantiate), so there is no state to restore.
using UnityEngine;

namespace FullInspector
{
	public abstract class BaseBehavior<TSerializer> : MonoBehaviour
	{
		protected virtual void Awake() {
		}
	}
}
