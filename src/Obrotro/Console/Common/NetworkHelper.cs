using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Obrotro.Console.Common
{
    public static class NetworkHelper
    {
        /// <summary>
        /// Used for converting an IP address (IPv6-specific) to a format allowed for UNC paths (IPv6 address can not use ':' character).
        /// </summary>
        public static string ConvertIPv6AddressToUncForm(IPAddress ipAddress)
        {
            // Only IPv6 is rewritten, e.g. fe80::1%4 becomes fe80--1s4.ipv6-literal.net. An IPv4
            // address is returned unchanged, and a null address throws here.
            if (ipAddress.AddressFamily != AddressFamily.InterNetworkV6)
            {
                return ipAddress.ToString();
            }

            // A ':' character can not be a part of a server name in UNC paths --> this character must be converted to '-'.
            // Also, we assume that the IPv6 address is malformed in a such a way that '%' character is an indication for an error in a format of IPv6 address stored in InstallNode.XmlAddress.
            // Routines for Factory.MachineIdentity will not be able to perform validity checks if there won't be directly specified '.ipv6-literal.net' sting in the address.
            return ipAddress.ToString().Replace(':', '-').Replace('%', 's') + ".ipv6-literal.net";
        }

        /// <summary>
        /// From http://stackoverflow.com/questions/2248615/quickly-checking-whether-given-address-is-a-local 
        /// </summary>
        public static bool IsAddressLocal(string address)
        {
            // Any DNS failure, including a name that does not resolve, yields false instead of
            // throwing.
            try
            {
                var localIPs = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                // Local means a loopback address or one of this host's own addresses. A name with
                // several addresses counts as local if any one matches.
                if (System.Net.Dns.GetHostAddresses(address).Any(addr => IPAddress.IsLoopback(addr) || localIPs.Contains(addr)))
                {
                    return true;
                }
            }
            // just in case it's an invalid IP address, or there wasn't one associated with that
            // hostname
            catch (Exception)
            {
                // ignored
            }
            return false;
        }
    }
}
