/*
 * Static time helpers: one turns an optional DateTime into Unix epoch milliseconds, the other
 * formats an hour and minute as zero-padded text.
 */
using System;

namespace ProbeEndPoint
{
    public static class Helper
    {
        #region Properties

        private static readonly DateTime startOfEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #endregion Properties

        #region Methods

        public static Int64 ConvertToEpochMilliseconds(DateTime? currentTime)
        {
            if (currentTime == null)
                return -1;

            // Local times are converted to UTC first, while Utc and Unspecified kinds are used as
            // they are, so a value one second after the epoch yields 1000 and a null input yields
            // -1.
            return (Int64)(((currentTime.Value.Kind == DateTimeKind.Local) ? currentTime.Value.ToUniversalTime() : currentTime.Value) - startOfEpoch).TotalMilliseconds;
        }

        public static string GetTimeStringFromHourAndMinute(int hour, int minute)
        {
            // Hour 7 and minute 5 give 07:05; padding never truncates, so 123 stays three digits.
            return hour.ToString().PadLeft(2, '0') + ":" + minute.ToString().PadLeft(2, '0');
        }

        #endregion Methods
    }
}
