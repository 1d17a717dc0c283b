/*
 * Logs the fixed "UnlockedVideoLockedLevel" event, with a single parameter naming the currency
 * used to unlock the level.
 */
using UnityEngine;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics
{
	public class UnlockedVideoLockedLevel : BaseParametrizedEvent 
	{
		private const string EVENT_NAME = "UnlockedVideoLockedLevel";
		private const string NULL_CURRENCY_NAME = "Video";
		
		private string _mCurrencyUsed;
		
		public UnlockedVideoLockedLevel(string currencyUsed)
		{
			_mCurrencyUsed = currencyUsed;
		}
		
		public override string  EventName
		{
			get
			{
				return EVENT_NAME;
			}
		}
		
		[EventParameter]
		public string CurrencyUsed
		{
			get
			{
				// A null currency is reported as "Video"; any non-null string passes through
				// unchanged.
				if(_mCurrencyUsed != null)
				{
					return _mCurrencyUsed;
				}
				else
				{
					return NULL_CURRENCY_NAME;
				}
			}
		}
	}
}
