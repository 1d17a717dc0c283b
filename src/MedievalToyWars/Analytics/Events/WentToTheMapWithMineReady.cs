/*
 * Logs that the player reached the map while the mine was ready. Its one parameter says whether
 * the mine's diamonds were collected.
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class WentToTheMapWithMineReady : BaseParametrizedEvent 
	{
		private bool _mCollectedItsDiamonds;
		
		public WentToTheMapWithMineReady(bool collectedItsDiamonds)
		{
			_mCollectedItsDiamonds = collectedItsDiamonds;
		}
		
		public override string EventName
		{
			get
			{
				return "WentToTheMapWithMineReady";
			}
		}
		
		[EventParameter]
		public string CollectedItsDiamonds
		{
			get
			{
				// bool.ToString gives "True" or "False".
				return _mCollectedItsDiamonds.ToString();
			}
		}
	}
}
