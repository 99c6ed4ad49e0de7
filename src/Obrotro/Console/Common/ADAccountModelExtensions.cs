/*
 * Builds display strings for an account by choosing among DisplayName, SamName, DnsName and Sid
 * according to which are set. When two parts are shown, they are formatted as "Display
 * (secondary)" using the current culture. GetSamName prefixes a bare SAM name with the Domain.
 */
using System;
using System.Globalization;

namespace Obrotro.Console.Common
{
    public static class ADAccountModelExtensions
    {
        /// <summary>
        /// For example, DisplayName "Alice" with SamName "CORP\alice" gives "Alice (CORP\alice)". A
        /// DisplayName that is empty or equal to the Sid or the SamName gives just "CORP\alice".
        /// </summary>
        public static string GetUserDisplayName(this ADAccountModel value)
        {
            if (value == null) throw new ArgumentNullException("value");

            if (value.SamName != null)
            {
                // For users, we need to check DisplayName differs from both SID and SamName fields
                return (string.IsNullOrEmpty(value.DisplayName) ||
                        value.DisplayName == value.Sid ||
                        value.DisplayName == value.SamName)
                    ? value.SamName
                    : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", value.DisplayName, value.SamName);
            }
            else
            {
                // Without a SamName, DisplayName only needs to differ from the SID
                return (string.IsNullOrEmpty(value.DisplayName) ||
                        value.DisplayName == value.Sid)
                    ? value.Sid
                    : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", value.DisplayName, value.Sid);
            }
        }

        public static string GetMachineDisplayName(this ADAccountModel value)
        {
            if (value == null) throw new ArgumentNullException("value");

            // Only a null DnsName falls back to Sid, and an empty DnsName is returned as it is.
            return value.DnsName ?? value.Sid;
        }

        /// <summary>
        /// An empty DnsName falls back to SamName, and Sid is used when both are absent.
        /// DisplayName is not compared against the secondary value here, so "alice (alice)" can
        /// result.
        /// </summary>
        public static string GetDisplayName(this ADAccountModel value)
        {
            if (value == null) throw new ArgumentNullException("value");

            // Prefer DnsName for computers
            var subValue = !string.IsNullOrEmpty(value.DnsName) ? value.DnsName : value.SamName;

            if (subValue != null)
            {
                return (string.IsNullOrEmpty(value.DisplayName))
                    ? subValue
                    : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", value.DisplayName, subValue);
            }
            else
            {
                return value.Sid;
            }
        }

        /// <summary>
        /// A null account gives null. For example, Domain "CORP" with SamName "alice" gives
        /// "CORP\alice", while a SamName that already contains a backslash is returned unchanged.
        /// </summary>
        public static string GetSamName(this ADAccountModel value)
        {
            var sam = value?.SamName;
            var domain = value?.Domain;
            return string.IsNullOrEmpty(domain) || string.IsNullOrEmpty(sam) || sam.Contains(@"\")
                ? sam
                : domain + @"\" + sam;
        }
    }
}
