using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Properties that can be returned by Ldap/Directory Services
    /// These correspond to the Ldap-Display-Name attribute of the object
    /// http://msdn.microsoft.com/en-us/library/ms681296(VS.85).aspx
    /// http://msdn.microsoft.com/en-us/library/ms682140(VS.85).aspx
    /// Many other properties can be found within the attribute-schema object following the "Ldap-Display-Name" attribute
    /// </summary>
    public static class LdapProperties
    {
        public const string ConfigurationNamingContext = "configurationNamingContext";
        public const string NetBiosName = "nETBIOSName";
        public const string DomainFunctionality = "domainFunctionality";
        public const string ObjectCategory = "objectCategory";
        public const string ObjectClass = "objectClass";
        public const string ObjectGuid = "objectGuid";
        public const string ObjectSid = "objectSid";

        public const string DistinguishedName = "distinguishedName";
        public const string Name = "name";
        public const string CommonName = "cn";
        public const string CanonicalName = "canonicalName";
        public const string SamAccountName = "sAMAccountName";
        public const string UserPrincipalName = "userPrincipalName";

        public const string DisplayName = "displayName";
        public const string GivenName = "givenName";
        public const string Surname = "sn";
        public const string Mail = "mail";
        public const string StreetAddress = "streetAddress";
        public const string LocalityName = "l";
        public const string StateOrProvinceName = "st";
        public const string CountryName = "c";
        public const string TelephoneNumber = "telephoneNumber";
        public const string HomePhone = "homePhone";
        public const string MobilePhone = "mobile";

        public const string GroupType = "groupType";
        public const string MemberOf = "memberOf";

        public const string Member = "member";
        /// <summary>
        /// Appended to an attribute name to read a multi-valued attribute in pages, e.g.
        /// "member;range=0-1499".
        /// </summary>
        public const string RangePrefix = ";range=";  // adding a ";" prefix to properties to get a range of values

        public const string PrimaryGroupId = "primaryGroupID";

        public const string DnsHostName = "dNSHostName";
        public const string ServicePrincipalName = "servicePrincipalName";

        /// <summary>
        /// accountExpires and pwdLastSet hold FILETIME values, counted in 100-nanosecond ticks
        /// since 1601 UTC. maxPwdAge holds a negative tick interval.
        /// </summary>
        public const string AccountExpires = "accountExpires";
        public const string UnicodePassword = "unicodePwd";  // http://msdn.microsoft.com/en-us/library/cc220268.aspx /*for setting both AD and ADAM passwords*/
        public const string UserAccountControl = "userAccountControl";
        public const string UserAccountControlComputed = "msDS-User-Account-Control-Computed";
        public const string PasswordLastSet = "pwdLastSet";
        public const string MaxPasswordAge = "maxPwdAge";
        public const string WellKnownObjects = "wellKnownObjects";
        public const string UpnSuffixes = "upnSuffixes";

        public const string Location = "location";

        /// <returns>the list of modifiable AD object attributes</returns>
        public static string[] ObjectSet()
        {
            // Each of these methods returns a new array on every call, so callers may change the
            // result without affecting others.
            return new[] { ObjectClass, ObjectGuid, DistinguishedName, CanonicalName, Name };
        }

        /// <returns>the list of AD group attributes for display in UI</returns>
        public static string[] GroupSet()
        {
            return new[] { ObjectSid, GroupType };
        }

        /// <returns>the list of AD user attributes for display in UI</returns>
        public static string[] UserSet()
        {
            return new[] { ObjectClass, ObjectGuid, DistinguishedName, CanonicalName, CommonName, SamAccountName, Name, ObjectSid,
                DisplayName, GivenName, Surname, Mail, StreetAddress, LocalityName, StateOrProvinceName, CountryName, TelephoneNumber, HomePhone, MobilePhone, GroupType,
                UserPrincipalName, MemberOf, PrimaryGroupId, AccountExpires, UserAccountControl, PasswordLastSet, UserAccountControlComputed};
        }

        /// <returns>the list of AD computer attributes for display in UI</returns>
        public static string[] ComputerSet()
        {
            return new[] { ObjectClass, ObjectGuid, DistinguishedName, CanonicalName, SamAccountName, Name, ObjectSid,
                UserPrincipalName, DnsHostName, ServicePrincipalName, UserAccountControl, MemberOf, PrimaryGroupId };
        }

        /// <returns>the list of Site attributes necesaary to translate this exception into a Site Delete Exception</returns>
        public static string[] SiteSet()
        {
            return new[] { ObjectClass, ObjectGuid, DistinguishedName, CanonicalName, Location, Name };
        }

        /// <returns>the list of AD Domain Policy attributes</returns>
        public static string[] DomainPolicies()
        {
            return new[] { MaxPasswordAge };
        }
    }
}
