using Microsoft.Practices.Unity;
using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Obrotro.Console.Common
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "In the process of splitting.")]
    public class LdapHelper: CommonObject
    {
        public LdapHelper(IUnityContainer container)
            : base(container, false)
        {}

        /// <summary>
        /// Function takes unsanitized input and sanitizes all potentially invalid node-name characters
        /// and ensures those values are properly escaped for use in specifying an Lightweight Directory Access Protocol
        /// (LDAP) distinguished name within a filter.  Function takes the sanitized value and uses hex encoding for those
        /// characters according to http://www.ietf.org/rfc/rfc2254.txt; sanitize and encode the value according IETF and MSDN rules:
        /// as documented on http://msdn.microsoft.com/en-us/library/ms679060.aspx#default_naming_conventions
        /// </summary>
        /// <param name="unSanitizedInput">The unsanitized input value to process</param>
        /// <returns>identical string with proper encodings for LDAP filter</returns>
        public static string EncodeFilter(string unSanitizedInput)
        {
            // Null and empty input both give an empty string.
            if (string.IsNullOrEmpty(unSanitizedInput))
            {
                return string.Empty;
            }
            // The backslash is escaped too, so input that is already escaped gets escaped again:
            // "\2a" becomes "\5c2a".
            var thisResult = new StringBuilder(unSanitizedInput.Length);
            foreach (char testCharacter in unSanitizedInput)
            {
                // Example: "a*b(c)" becomes "a\2ab\28c\29". The forward slash is escaped as well,
                // as \2f.
                switch (testCharacter)
                {
                    case '*':
                        thisResult.Append("\\2a");  // asterisk
                        break;
                    case '(':
                        thisResult.Append("\\28");  // opening bracket
                        break;
                    case ')':
                        thisResult.Append("\\29");  // closing bracket
                        break;
                    case '\\':
                        thisResult.Append("\\5c");  // backslash
                        break;
                    case '/':
                        thisResult.Append("\\2f");  // forward slash
                        break;
                    case '\0':
                        thisResult.Append("\\00");  // '\0' hex would be \00 in C#
                        break;
                    default:
                        thisResult.Append(testCharacter);
                        break;
                }
            }
            return thisResult.ToString();
        }

        /// <summary>
        /// Escape the value of Distinguished Name in order to use it for searching/filtering.
        /// </summary>
        /// <see cref="http://msdn.microsoft.com/en-us/library/cc223521.aspx"/>
        /// <param name="unEncodedValue">Un-encoded value</param>
        /// <returns>Encoded value</returns>
        public static string EncodeDistinguishedNameValue(string unEncodedValue)
        {
            if (string.IsNullOrEmpty(unEncodedValue)) { return string.Empty; }

            // This is only a capacity hint; the builder grows past it when needed. Example: a
            // 10-character value reserves 12.
            int resultStringBuilderEstimatedLength = (int)Math.Ceiling(unEncodedValue.Length * 1.2d);
            StringBuilder result = new StringBuilder(resultStringBuilderEstimatedLength);

            char first = unEncodedValue.First();
            // A leading '#' or space is escaped once here, ahead of the loop.
            if (first == '#' || first == ' ') { result.Append('\\'); }

            foreach (char testCharacter in unEncodedValue)
            {
                switch (testCharacter)
                {
                    case '\"':
                    case '+':
                    case ',':
                    case ';':
                    case '<':
                    case '=':
                    case '>':
                    case '\\':
                        result.Append('\\');
                        result.Append(testCharacter);
                        break;
                    default:
                        result.Append(testCharacter);
                        break;
                }
            }
            // The backslash goes before the final character, which is the trailing space. Example:
            // "#Smith, J " becomes "\#Smith\, J\ ".
            if (unEncodedValue.Last() == ' ' && unEncodedValue.Length > 1) { result.Insert(result.Length - 1, '\\'); }

            return result.ToString();
        }

        public static string ExtractDistinguishedName(DirectoryEntry containerEntry)
        {
            // Returns null when the entry has no value for the attribute.
            return containerEntry.Properties[LdapProperties.DistinguishedName]?.Value?.ToString();
        }

        public static string ExtractName(DirectoryEntry containerEntry)
        {
            return containerEntry.Properties[LdapProperties.Name]?.Value?.ToString();
        }

        public static string ExtractDomainName(SearchResult result)
        {
            // Takes the first canonicalName value and the text before its first '/'. Example:
            // "ad.example.com/Users/Ann" gives "ad.example.com". The result must contain a
            // canonicalName with a '/'; otherwise this throws.
            var canonicalName = result.Properties[LdapProperties.CanonicalName][0].ToString();
            return canonicalName.Substring(0, canonicalName.IndexOf('/'));
        }

        public static string GetPasswordString(string password, int? passwordFormat)
        {
            string plainTextPassword;
            switch (passwordFormat)
            {
                case 1: // ReversibleEncryption
                    plainTextPassword = password;
                    break;
                case 2: // ReversibleEncryptionDeprecated
                    // Always base64-decoded as UTF-8, so input that is not base64 throws
                    // FormatException here.
                    plainTextPassword = Encoding.UTF8.GetString(Convert.FromBase64String(password));
                    break;
                case 0:   // Hashed
                    try
                    {
                        // Decoded if the text is valid base64; otherwise the input is returned
                        // unchanged.
                        plainTextPassword = Encoding.UTF8.GetString(Convert.FromBase64String(password));
                    }
                    catch (Exception)
                    {
                        plainTextPassword = password;
                    }
                    break;
                default:
                    // A null or unknown format returns the input unchanged.
                    plainTextPassword = password; // null
                    break;
            }

            return plainTextPassword;
        }

        public static DirectorySearcher GetSearcher(DirectoryEntry entry)
        {
            // The caller owns the searcher and must dispose it.
            return new DirectorySearcher(entry);
        }

        public static DirectorySearcher GetSearcherForForest(Forest forest)
        {
            try
            {
                // A global catalog searcher spans every domain in the forest. The searcher binds
                // on its own, so the catalog object is disposed once it has made it.
                using (var globalCatalog = forest.FindGlobalCatalog())
                {
                    return globalCatalog.GetDirectorySearcher();
                }
            }
            catch (ActiveDirectoryObjectNotFoundException)
            {
                // This exception occurs when there is no global catalog in a forest. We need to fallback
                // to querying via LDAP.
                return new DirectorySearcher(new DirectoryEntry("LDAP://" + forest.Name));
            }
        }
    }
}
