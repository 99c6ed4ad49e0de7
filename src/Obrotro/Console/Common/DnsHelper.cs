/*
 * Decides whether host names refer to the local machine or to each other by resolving them through
 * DNS and comparing the resulting address lists. Port suffixes and URI schemes are stripped before
 * lookups. Lookup failures are traced and then rethrown by the comparison, so IsLocal and
 * IsALocalToB can throw, while NormalizeAddress catches and keeps its input.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;

using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    public class DnsHelper : CommonObject
    {
        public DnsHelper(IUnityContainer container) 
            : base(container)
        {}

        public string NormalizeAddress(string address)
        {
            try
            {
                if (IsLocal(address))
                {
                    // Only local names are rewritten, so "localhost" or "." becomes the machine's
                    // DNS host name; remote names come back unchanged.
                    address = Dns.GetHostEntry(address).HostName;
                }
            }
            catch (Exception e)
            {
                TraceMsg("Error occurred - NormalizeAddress\\n{0}", e);
            }
            return address;
        }

        public bool IsALocalToB(string hostNameA, string hostNameB)
        {
            // Identical names, ignoring case, match without any DNS lookup.
            if (hostNameA.Equals(hostNameB, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            
            bool isALocal = IsLocal(hostNameA);
            bool isBLocal = IsLocal(hostNameB);
            if (isALocal && isBLocal)
            {
                return true;
            }
            
            // One local and one remote name can't be the same host, so only the neither-local case
            // reaches the address comparison.
            if (isALocal != isBLocal)
            {
                return false;
            }

            return AddressesAreEquivalent(hostNameA, hostNameB);
        }

        public bool IsLocal(string hostName)
        {
            if (hostName.Equals(".", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (AddressesAreEquivalent("localhost", hostName))
            {
                return true;
            }

            if (AddressesAreEquivalent(Dns.GetHostName(), hostName))
            {
                return true;
            }

            return false;
        }

        private bool AddressesAreEquivalent(string addressA, string addressB)
        {
            bool equivalent;
            try
            {
                IPAddress[] addressListA = Dns.GetHostAddresses(RemovePortValue(addressA));
                IPAddress[] addressListB = Dns.GetHostAddresses(RemovePortValue(addressB));
                // Any shared address counts as equivalent, so hosts with several addresses match
                // on a single overlap.
                equivalent = addressListA.Intersect(addressListB).Any();
            }
            catch (Exception e)
            {
                TraceMsg("Error occurred checking address equivalence\\n{0}", e); 
                throw;
            }
            return equivalent;
        }

        private string RemovePortValue(string address)
        {
            try
            {
                // Adds an http scheme when none is present so Uri can parse "server01:8080";
                // DnsSafeHost then gives "server01" without the port. If parsing fails, the
                // address is returned as given.
                string uriString = address.Contains(Uri.SchemeDelimiter) ? address : string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", Uri.UriSchemeHttp, Uri.SchemeDelimiter, address);
                return new Uri(uriString).DnsSafeHost;
            }
            catch(Exception e)
            {
                TraceMsg("Unable to check the address {0} for ports \\n {1}", address, e);
            }
            return address;
        }
    }
}
