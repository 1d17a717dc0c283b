/*
 * Formats durations as colon-separated fields, each padded to at least two digits.
 */
using System;

namespace peldador.MedievalToyWars
{
    public static class TimeSpanExtensions
    {
        private const string TIME_FORMAT = "{0:D2}";
        private const string TIME_SEPARATOR = ":";

        private const int ONE_DAY_IN_HOURS = 24;

        public static string ToGameStringFormat(this TimeSpan timeSpan, bool includeDays)
        {
            // Example 1d 2h 3m 4s: with includeDays it gives "01:02:03:04", without it gives
            // "26:03:04". Under one hour the result is just "03:04". "D2" pads but never
            // truncates, so 100 hours prints "100".
            string resultString = string.Format(TIME_FORMAT, timeSpan.Seconds);
            resultString = string.Format(TIME_FORMAT, timeSpan.Minutes) + TIME_SEPARATOR + resultString;

            if (timeSpan.TotalHours >= 1)
            {
                int totalHours = timeSpan.Hours;
                if (timeSpan.TotalDays >= 1 && !includeDays)
                {
                    totalHours += ONE_DAY_IN_HOURS * timeSpan.Days;
                }

                resultString = string.Format(TIME_FORMAT, totalHours) + TIME_SEPARATOR + resultString;

            }
            if (timeSpan.TotalDays >= 1 && includeDays)
            {
                resultString = string.Format(TIME_FORMAT, timeSpan.Days) + TIME_SEPARATOR + resultString;
            }

            return resultString;
        }

        /// <summary>
        /// Returns whole hours with days folded in and no padding, for example 1d 2h 59m gives
        /// "26"; minutes and seconds are dropped.
        /// </summary>
        public static string ToGameHoursStringFormat(this TimeSpan timeSpan)
        {
            int hours = (timeSpan.Hours);
            if (timeSpan.TotalDays >= 1)
            {
                hours += timeSpan.Days * ONE_DAY_IN_HOURS;
            }

            string resultString = hours.ToString();

            return resultString;
        }
    }
}
