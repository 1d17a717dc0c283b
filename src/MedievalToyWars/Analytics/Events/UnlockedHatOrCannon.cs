/*
 * Records whether the player went to the store and, if known, whether they equipped the newly
 * unlocked hat or cannon. The event name is always "UnlockedHatOrCannon".
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UnlockedHatOrCannon : BaseParametrizedEvent
	{
		private bool _mWentToTheStore;
		/// <summary>
		/// Nullable; when it has no value, the equip parameter has no value either.
		/// </summary>
		private bool? _mEquippedTheHatOrCannon;
		
		public UnlockedHatOrCannon(bool wentToTheStore, bool? equippedTheHatOrCannon)
		{
			_mWentToTheStore = wentToTheStore;
			_mEquippedTheHatOrCannon = equippedTheHatOrCannon;
		}
		
		public override string EventName
		{
			get
			{
				return "UnlockedHatOrCannon";
			}
		}
		
		[EventParameter]
		public string WentToTheStore
		{
			get
			{
				return _mWentToTheStore.ToString();
			}
		}
		
		[EventParameter]
		public string EquippedTheHatOrCannon
		{
			get
			{
				// With no value the getter returns null instead of "True" or "False".
				if(_mEquippedTheHatOrCannon.HasValue)
				{
					return _mEquippedTheHatOrCannon.Value.ToString();
				}
				
				return null;
			}
		}
	}
}
