using UnityEngine;

namespace peldador.NewToyWars.Loading {
	/// <summary>
	/// Controls the loading view that separates two views when casting a transition.
	/// </summary>
	public interface ILoadingView {
		/// <summary>
		/// The GameObject property exposes the Unity object behind the loading view.
		/// </summary>
		void Close();
		GameObject GameObject { get; }
	}
}
