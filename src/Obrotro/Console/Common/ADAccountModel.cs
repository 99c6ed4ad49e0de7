using System;
using System.Collections.Generic;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// AD account properties.
    /// </summary>
    [Serializable]
    public class ADAccountModel : ICloneable, IZonableItem, IZonableItemIdentifier
    {
        public ADAccountModel()
        {
        }

        /// <summary>
        /// Domain is stored exactly as passed and is not parsed from samName; only sid is required.
        /// </summary>
        public ADAccountModel(
            string sid,
            string displayName,
            string samName,
            string domain)
        {
            if (sid == null) throw new ArgumentNullException("sid");

            Sid = sid;
            DisplayName = displayName;
            SamName = samName;
            Domain = domain;
        }

        public ADAccountModel(
            string sid,
            string displayName,
            string samName)
        {
            // Domain is derived from samName, for example "CORP\alice" splits into two parts and
            // gives "CORP", while "alice" or "a\b\c" (three parts) gives null, and a null samName
            // gives a null Domain.
            Sid = sid ?? throw new ArgumentNullException("sid");

            DisplayName = displayName;
            SamName = samName;

            var parts = samName?.Split('\\');
            Domain = parts != null && parts.Length == 2 ? parts[0] : null;
        }

        public ADAccountModel(string displayName, string samName)
        {
            // samName is required and Sid stays null, so Domain comes from the same two-part split
            // as above.
            if (samName == null) throw new ArgumentNullException("samName");

            SamName = samName;
            Sid = null;
            DisplayName = displayName;

            var parts = samName.Split('\\');
            Domain = parts.Length == 2 ? parts[0] : null;
        }

        /// <summary>
        /// Identifier that uniquely identifies the account; preferred over the SID when set.
        /// </summary>
        public string Oid { get; set; }

        public string Sid { get; set; }

        /// <summary>
        /// The original logon name that the administrator entered.
        /// </summary>
        public string UserIdentity { get; set; }

        /// <summary>
        /// Directory specific display name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Account name, usually concatenated with the domain name (domain\user).
        /// </summary>
        public string SamName { get; set; }

        /// <summary>
        /// DNS name of a machine account.
        /// </summary>
        public string DnsName { get; set; }

        /// <summary>
        /// Domain of the account, whatever the type of its logon name.
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Container that can be used to locate the account within a domain.
        /// </summary>
        public string Container { get; set; }

        public string PrincipalName { get; set; }

        public bool? IsGroup { get; set; }

        public ADIdentityClaimsModel Claims { get; set; }

        public ADDirectoryContextModel Directory { get; set; }

        /// <summary>
        /// MemberwiseClone copies references, so changing a property of the clone's Claims or
        /// Directory also changes it on the original.
        /// </summary>
        public Object Clone()
        {
            return MemberwiseClone();
        }

        public string ZoneName { get; set; }
        public Guid? ZoneId { get; set; }

        /// <summary>
        /// Returns Oid unless ListUtilities.IsNullOrEmpty reports it as null or empty, and
        /// otherwise returns Sid, which is itself null for accounts built from the display-name and
        /// SAM-name constructor.
        /// </summary>
        public string ZonableItemId
        {
            get
            {
                return ListUtilities.IsNullOrEmpty(Oid) ? Sid : Oid;
            }
        }

        /// <summary>
        /// The type is reported as User for every account, whatever IsGroup or DnsName hold.
        /// </summary>
        public ZonableItemType Type
        {
            get { return ZonableItemType.User; }
        }

        public string ZonableItemName
        {
            get { return DisplayName; }
        }

        public string ZonableItemDescription
        {
            get { return SamName; }
        }
    } // End Class ADAccountModel

    /// <summary>
    /// EqualityComparer for the SID property
    /// </summary>
    public class ADAccountModelSidEqualityComparer : EqualityComparer<ADAccountModel>
    {
        /// <summary>
        /// A null account or null Sid hashes to 0, and hashing ignores case so that it agrees with
        /// Equals, for example "s-1-5-32-544" and "S-1-5-32-544" land in the same bucket.
        /// </summary>
        public override int GetHashCode(ADAccountModel obj)
        {
            return (obj == null || obj.Sid == null) ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Sid);
        }

        /// <summary>
        /// Two null accounts are equal and one null account is not. Otherwise the Sids are compared
        /// ordinally ignoring case, where two null Sids also compare equal.
        /// </summary>
        public override bool Equals(ADAccountModel x, ADAccountModel y)
        {
            return x == null
                ? y == null
                : y != null && StringComparer.OrdinalIgnoreCase.Equals(x.Sid, y.Sid);
        }

        /// <summary>
        /// A single shared comparer is created once and handed out through Instance.
        /// </summary>
        private static readonly ADAccountModelSidEqualityComparer SidComparer = new ADAccountModelSidEqualityComparer();

        public static ADAccountModelSidEqualityComparer Instance
        {
            get { return SidComparer; }
        }
    }

    /// <summary>
    /// EqualityComparer for the SAM property
    /// </summary>
    public class ADAccountModelSamEqualityComparer : EqualityComparer<ADAccountModel>
    {
        public override int GetHashCode(ADAccountModel obj)
        {
            return (obj == null || obj.SamName == null) ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.SamName);
        }

        /// <summary>
        /// Uses the same null rules as the SID comparer but compares SamName, so "CORP\Alice"
        /// equals "corp\alice".
        /// </summary>
        public override bool Equals(ADAccountModel x, ADAccountModel y)
        {
            return x == null
                ? y == null
                : y != null && StringComparer.OrdinalIgnoreCase.Equals(x.SamName, y.SamName);
        }

        private static readonly ADAccountModelSamEqualityComparer SamComparer = new ADAccountModelSamEqualityComparer();

        public static ADAccountModelSamEqualityComparer Instance
        {
            get { return SamComparer; }
        }
    }

    /// <summary>
    /// EqualityComparer for the PrincipalName property
    /// </summary>
    public class ADAccountModelUpnEqualityComparer : EqualityComparer<ADAccountModel>
    {
        public override int GetHashCode(ADAccountModel obj)
        {
            return (obj == null || obj.PrincipalName == null)
                ? 0
                : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.PrincipalName);
        }

        /// <summary>
        /// Uses the same null rules but compares PrincipalName ignoring case.
        /// </summary>
        public override bool Equals(ADAccountModel x, ADAccountModel y)
        {
            return x == null
                ? y == null
                : y != null && StringComparer.OrdinalIgnoreCase.Equals(x.PrincipalName, y.PrincipalName);
        }

        private static readonly ADAccountModelUpnEqualityComparer UpnComparer = new ADAccountModelUpnEqualityComparer();

        public static ADAccountModelUpnEqualityComparer Instance
        {
            get { return UpnComparer; }
        }
    }
}
