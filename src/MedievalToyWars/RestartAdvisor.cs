namespace peldador.MedievalToyWars
{
	using peldador.MedievalToyWars.InterfaceElements;
	using UnityEngine;
	using Object = UnityEngine.Object;

	/// <summary>
	/// RestartAdvisor is a static warning signal. It can be enabled or disabled and asks all restart buttons to evaluate it.
	/// </summary>
	public static class RestartAdvisor
	{
		private static bool _sNeedsToRestart = false;

		public static bool NeedsToRestart
		{
			get
			{
                return _sNeedsToRestart;
            }
		}

		public static void ClearAdvise()
		{
			_sNeedsToRestart = false;
		}

		public static void Advise()
		{
			_sNeedsToRestart = true;

			// Only buttons that exist when Advise runs are notified. Buttons created later must
			// read NeedsToRestart themselves, and ClearAdvise notifies none.
			var restartButtons = Object.FindObjectsOfType<RestartButton>();
			foreach (var restartButton in restartButtons)
			{
				restartButton.EvaluateRestartAdvisor();
			}
		}
	}
}
