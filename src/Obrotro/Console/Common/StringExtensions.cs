using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

namespace Obrotro.Console.Common
{
    public static class StringExtensions
    {
        /// <summary>
        ///     Splits a string into an array of strings that can then be joined with the supplied separator. Example: "Foo".SplitAndJoin("/") produces F/o/o
        /// </summary>
        public static string SplitAndJoin(this string value, string separator)
        {
            // ReSharper disable once CoVariantArrayConversion
            return string.Join(separator, value.Select(c => c.ToString(CultureInfo.InvariantCulture)).ToArray());
        }

        /// <summary>
        ///     Gets a string representing this one with leading and trailing whitespace trimmed. Return empty string if it's null
        /// </summary>
        public static string NullSafeTrim(this string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.Trim();
        }

        /// <summary>
        ///     Lookup the given string in the string pool and, if one exists, return the pooled one. Otherwise return the
        ///     original string
        /// </summary>
        public static string PoolLookup(this string value, StringPool pool)
        {
            if (value == null || pool == null)
            {
                return value;
            }

            return pool.Lookup(value);
        }

        /// <summary>
        ///     Removes from a string a set of characters from a List of characters to remove
        /// </summary>
        public static string RemoveCharacters(this string value, string charactersToRemove)
        {
            string ret = value;
            // Each character is removed everywhere by ordinal replacement, so
            // "a-b_c".RemoveCharacters("-_") gives "abc".
            charactersToRemove.ForEach(c => ret = ret.Replace(c.ToString(CultureInfo.InvariantCulture), string.Empty));
            return ret;
        }

        public static bool IsWildcardPattern(this string target)
        {
            if (target == null)
            {
                return false;
            }

            return target.Contains('*') || target.Contains('?');
        }

        public static bool IsWildcardMatch(this string target, string pattern)
        {
            if (IsWildcardPattern(pattern))
            {
                try
                {
                    // A '.' is matched literally, '*' matches any run of characters and '?'
                    // matches exactly one. The pattern must cover the whole target.
                    var regexPattern = pattern.Replace(".", @"\.").Replace("*", ".*").Replace("?", "(.{1,1})");
                    var regex = new Regex("^" + regexPattern + "$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    return regex.IsMatch(target);
                }
                catch (Exception)
                {
                    // An invalid wild card string
                }
            }

            // Reached for non-wildcard patterns and for patterns whose regex failed to build or
            // match. The comparison ignores case.
            return string.Equals(target, pattern, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Appends the given string, escaped for use in XML, to this instance.
        /// </summary>
        /// <param name="builder">The string builders.</param>
        /// <param name="toAppend">The unicode string.</param>
        public static void AppendXmlEscaped(this StringBuilder builder, string toAppend)
        {
            // Replaces <, >, &, " and ' with XML entities; a null string appends nothing.
            builder.Append(SecurityElement.Escape(toAppend));
        }

        public static bool IsObjectIdentifier(this string input)
        {
            // The prefix must be at the very start and is compared ignoring case.
            return input != null && input.IndexOf("OID:/", StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool IsADObjectIdentifier(this string input)
        {
            IdentityProviderType identityProviderType;
            // A null provider fails the parse, and the match against AD ignores case.
            return Enum.TryParse(input.GetIdentityProvider(), true, out identityProviderType) &&
                   identityProviderType == IdentityProviderType.AD;
        }

        public static bool IsSecurityIdentifier(this string input)
        {
            try
            {
                // The constructor throws for null or malformed SID text, and that case is reported
                // as false.
                return !new SecurityIdentifier(input).Value.IsNullOrEmpty();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsADSecurityIdentifier(this string input)
        {
            // Only SIDs under the S-1-5 authority count as AD here.
            return input.IsSecurityIdentifier() && input.StartsWith("S-1-5", StringComparison.OrdinalIgnoreCase);
        }

        public static string GetIdentityProvider(this string input)
        {
            if (!input.IsObjectIdentifier())
            {
                return null;
            }

            // The provider is the segment after the first slash: "OID:/AD/x" gives "AD".
            return input.Split('/').ElementAt(1);
        }

        public static string ToFullObjectIdentifier(this string input)
        {
            string identityProvider = input.GetIdentityProvider();
            if (identityProvider == null)
            {
                return null;
            }

            // Example: "OID:/AD/x" gives "AD:OID:/AD/x", and non-OID input gives null.
            return identityProvider + ":" + input;
        }

        public static ADIdentityClaimsModel ToADIdentityClaimsModel(this string input)
        {
            try
            {
                // Any exception during deserialization, including one for malformed JSON, yields
                // null.
                return JsonConvert.DeserializeObject<ADIdentityClaimsModel>(input);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static ADDirectoryContextModel ToADDirectoryContextModel(this string input)
        {
            try
            {
                return JsonConvert.DeserializeObject<ADDirectoryContextModel>(input);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
