/*
 * Chooses which consumable to advertise. It rotates through every Consumables member so each one
 * is shown once before the list refills. It also allows no advertisement on a level that directly
 * repeats the last advertised one. The static constructor registers an evaluator with the level
 * retry counter that reports whether every consumable is unlocked.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using peldador.NewToyWars.Levels.Identification;
using Random = UnityEngine.Random;
using peldador.Utils;
using System;
using System.Collections.Generic;

namespace peldador.MedievalToyWars
{
	public static class ConsumableAdvertisingManager
	{
		private static LevelIdentification sLastAdvertisedLevel;
		private static List<Consumables> sConsumablesToAdvertise = new List<Consumables>();
		private static Consumables[] sAllConsumables = Enum.GetValues(typeof(Consumables)).Cast<Consumables>().ToArray();
		
		static ConsumableAdvertisingManager()
		{
			RetryCounters.LevelRetryCounter.SetEvaluator("CONSUMABLE_ADVERTISING_COUNTER", () => HasAllConsumablesUnlocked());
		}
		
		public static void InitiateAdvertisingLogic()
		{
			// Clearing the last level lets the next CanMakeAdvertising call succeed for any level.
			sLastAdvertisedLevel = null;
		}
		
		public static Consumables GetConsumableToAdvertise(LevelIdentification levelIdentification, int numberOfShieldedCharacters)
		{
			sLastAdvertisedLevel = levelIdentification;
			IEnumerable<Consumables> authorizedConsumables = sConsumablesToAdvertise;
			
			// If the list is empty the refill happens in place, and authorizedConsumables still
			// points at that same list.
			if(authorizedConsumables.Count() == 0)
			{
				FillConsumablesList();
			}
			
			// Where is lazy, so the Count and First calls below see the list after any refill, not
			// a copy taken here.
			if(numberOfShieldedCharacters == 0)
			{
				authorizedConsumables = sConsumablesToAdvertise.Where((lConsumable) =>
				{
					return !lConsumable.Equals(Consumables.Shield);
				});
			}
			
			if(authorizedConsumables.Count() == 0)
			{
				FillConsumablesList();
			}
			
			Consumables consumableToAdvertise = authorizedConsumables.First();
			// Removing the chosen member makes later calls pick the others first. When no
			// characters are shielded, Shield is skipped but stays in the list.
			sConsumablesToAdvertise.Remove(consumableToAdvertise);
			return consumableToAdvertise;
		}
		
		public static bool CanMakeAdvertising(LevelIdentification levelIdentification)
		{
			return sLastAdvertisedLevel == null || !sLastAdvertisedLevel.Equals(levelIdentification);
		}
		
		public static bool HasAllConsumablesUnlocked()
		{
			foreach(Consumables lConsumable in sAllConsumables)
			{
				if(!SaveManagerAdditions.IsConsumableAvailable(lConsumable))
				{
					return false;
				}
			}
			
			return true;
		}
		
		private static void FillConsumablesList()
		{
			sConsumablesToAdvertise.Clear();
			sConsumablesToAdvertise.AddRange(sAllConsumables);
		}
	}
}
