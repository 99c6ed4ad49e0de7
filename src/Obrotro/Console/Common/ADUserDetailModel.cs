using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// User or group details. Nullable flags mean "not loaded" rather than false.
    /// </summary>
    public class ADUserDetailModel : ADBaseModel
    {
        /// <summary>
        /// User DisplayName
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// User sAMAccountName
        /// </summary>
        public string SamName { get; set; }
        public string SamAccountName { get; set; }
        public string CommonName { get; set; }
        public string PrincipalName { get; set; }
        public string Oid { get; set; }
        public string Sid { get; set; }
        /// <summary>
        /// Null when group membership was not fetched.
        /// </summary>
        public IList<string> GroupSids { get; set; }
        public IList<string> DenyOnlySids { get; set; }
        public bool? PasswordCanExpire { get; set; }
        /// <summary>
        /// Null when it is unknown, for example when the password never expires or the lookup
        /// failed.
        /// </summary>
        public long? DaysUntilPasswordExpiry { get; set; }

        /// <summary>
        /// Indicates whether the group is built in.
        /// </summary>
        public bool? IsBuiltIn { get; set; }

        // Used for groups search
        public bool? IsGroup { get; set; }

        /// <summary>
        /// User Name
        /// </summary>
        public string Name { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Mail { get; set; }
        public string TelephoneNumber { get; set; }
        public string HomePhone { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Null when the account state was not read.
        /// </summary>
        public bool? Enabled { get; set; }
        public bool? Locked { get; set; }

        /// <summary>
        /// User properties that have been fetched.
        /// </summary>
        public UserProperty PropertiesFetched { get; set; }

        /// <summary>
        /// This should not be serialized, but we need to make it marshal by reference.
        /// </summary>
        public DirectoryEntry DirectoryEntry { get; set; }

        /// <summary>
        /// Claims
        /// </summary>
        public ADIdentityClaimsModel Claims { get; set; }

        /// <summary>
        /// Directory context
        /// </summary>
        public ADDirectoryContextModel Directory { get; set; }
    } // End Class ADUserDetailModel
}
