/*
 * Extension helpers that cast an int to Factions and measure the time between a tick count and a
 * date.
 */
using System;

namespace peldador.MedievalToyWars
{
    public static class IntExtensions
    {        
        public static Factions GetFaction(this int value)
        {
            return (Factions)value;
        }
        
        public static TimeSpan GetDifferenceFromNow(this long value)
        {
            DateTime date = new DateTime(value);
            return GetDifference(value, DateTime.Now);
        }
        
        /// <summary>
        /// Reads value as DateTime ticks and returns date minus it, so a tick count in the past
        /// gives a positive span.
        /// </summary>
        public static TimeSpan GetDifference(this long value, DateTime date)
        {
            DateTime valueToDate = new DateTime(value);
            TimeSpan diff = date.Subtract(valueToDate);
            return diff;
        }
        
    }
}
