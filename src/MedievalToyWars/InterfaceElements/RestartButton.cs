/*
 * Shows the notification icon only while RestartAdvisor.NeedsToRestart holds. This is checked on
 * Awake and again whenever EvaluateRestartAdvisor is called.
 */
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class RestartButton : MonoBehaviour
	{
		[SerializeField]
		GameObject _notificationIcon;



		void Awake()
		{
			EvaluateRestartAdvisor();
		}

		public void EvaluateRestartAdvisor()
		{
			_notificationIcon.SetActive(RestartAdvisor.NeedsToRestart);
		}
	}
}
