using UnityEngine;

public class ImmersiveModeInitializer : MonoBehaviour {
	/// <summary>
	/// Unity calls it at first possible moment after launch.
	/// This example adds Immersive Mode support to current activity
	/// when you launch app
	/// </summary>
	private void Awake () {
		// The result is ignored; the shown AddCurrentActivity always returns false.
		ImmersiveMode.AddCurrentActivity();
	}
}
