using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// Opens the store pages and the hotsite the interface buttons link to.
	/// </summary>
	public static class URLOpener
	{
		/// <summary>
		/// The address opens outside the game, in the device's browser or store app.
		/// </summary>
		public static void OpenUrl(string url)
		{
			Application.OpenURL(url);
		}
	}
}
