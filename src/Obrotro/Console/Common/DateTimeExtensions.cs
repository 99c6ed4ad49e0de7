/*
 * Formats DateTime values for display: a date-and-time string, the start of a day, and relative
 * "time ago" or elapsed-time text picked from localized resources by the size of the gap to the
 * local clock.
 */
using System;

namespace Obrotro.Console.Common
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Convert a DateTime to a 2 part string containing the short date string and the long time string
        /// </summary>
        /// <param name="dateTime">the DateTime to convert to a string</param>
        /// <returns>a 2 part string containing the short date string of the date and the long time string of the time</returns>
        public static string AsString(this DateTime dateTime)
        {
            // Both parts use the current culture's short date and long time patterns.
            return "" + dateTime.ToShortDateString() + " : " + dateTime.ToLongTimeString();
        }

        public static DateTime StartOfDay(this DateTime input)
        {
            // Keeps the input's Kind, so a UTC value stays UTC at midnight.
            return new DateTime(input.Year, input.Month, input.Day, 0, 0, 0, input.Kind);
        }

        public static string HowLongAgoAsString(this DateTime time)
        {
            return ToStringTimeFromInternal(time, true);
        }

        public static string ElapsedTimeSinceAsString(this DateTime time)
        {
            return ToStringTimeFromInternal(time, false);
        }

        private static string ToStringTimeFromInternal(DateTime time, bool ago)
        {
            TimeSpan result;
            // A time in the future yields a zero span, which later reads as 0 minutes.
            if (time > DateTime.Now)
            {
                result = new TimeSpan(0,0,0);
            }
            else
            {
                // Subtracts from the local DateTime.Now without looking at time.Kind.
                result = DateTime.Now - time;
            }

            // Picks the largest whole unit: under a day uses hours, or minutes when under an hour;
            // 1 to 6 days uses days; a week or more falls through to the plain date. For example,
            // 90 minutes has Hours 1 and gives the singular hour text with 1, while 26 hours has
            // Days 1 and gives the singular day text.
            if (result.Days < 1)
            {
                if (result.Hours < 1)
                {
                    // Zero minutes takes the plural resource along with 2 to 59; only exactly 1
                    // uses the singular.
                    if (result.Minutes != 1)
                    {
                        if (!ago)
                            return Properties.CommonResources.BrokersResultsPane_Time_DenominationMinutes(result.Minutes);
                        return Properties.CommonResources.BrokersResultsPane_TimeAgo_DenominationMinutes(result.Minutes);
                    }
                    if (!ago)
                        return Properties.CommonResources.BrokersResultsPane_Time_DenominationMinute(result.Minutes);
                    return Properties.CommonResources.BrokersResultsPane_TimeAgo_DenominationMinute(result.Minutes);
                }
                if (result.Hours != 1)
                {
                    if (!ago)
                        return Properties.CommonResources.BrokersResultsPane_Time_DenominationHours(result.Hours);
                    return
                        Properties.CommonResources.BrokersResultsPane_TimeAgo_DenominationHours(result.Hours);
                }
                if (!ago)
                    return Properties.CommonResources.BrokersResultsPane_Time_DenominationHour(result.Hours);
                return Properties.CommonResources.BrokersResultsPane_TimeAgo_DenominationHour(result.Hours);
            }
            if (result.Days < 7)
            {
                if (result.Days != 1)
                {
                    if (!ago)
                        return Properties.CommonResources.BrokersResultsPane_Time_DenominationDays(result.Days);
                    return
                        Properties.CommonResources.BrokersResultsPane_TimeAgo_DenominationDays(result.Days);
                }
                if (!ago)
                    return Properties.CommonResources.BrokersResultsPane_Time_DenominationDay(result.Days);
                return Properties.CommonResources.BrokersResultsPane_TimeAgo_DenominationDay(result.Days);
            }
            // Shows the date itself in the current culture rather than an elapsed count.
            return time.ToShortDateString();
        }
    }
}
