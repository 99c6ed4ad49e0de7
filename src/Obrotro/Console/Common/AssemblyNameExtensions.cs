/*
 * Renders an assembly's public key token as lowercase hex, or null when the name reports no token.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Obrotro.Console.Common
{
    public static class AssemblyNameExtensions
    {
        public static string GetPublicKeyTokenString(this AssemblyName assemblyName)
        {
            if (assemblyName == null)
            {
                throw new ArgumentNullException("assemblyName");
            }

            var publicKeyToken = assemblyName.GetPublicKeyToken();
            if (publicKeyToken == null)
            {
                return null;
            }

            var builder = new StringBuilder();
            foreach (var t in publicKeyToken)
            {
                // Each byte becomes two digits, for example 0xB7, 0x05 gives "b705". An empty
                // token array yields an empty string, not null.
                builder.AppendFormat(CultureInfo.InvariantCulture, "{0:x2}", t);
            }
            return builder.ToString();
        }
    }
}
