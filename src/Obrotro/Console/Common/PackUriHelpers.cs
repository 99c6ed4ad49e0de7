using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

namespace Obrotro.Console.Common
{
    public static class PackUriHelpers
    {
        /// <summary>
        /// Given a type declared in the assembly we're interested in this function returns the pack URI to
        /// a WPF file that's been marked for embedding in a DLL with the following form:
        /// /[AssemblyPackString];v[AssemblyPackVersion][PublicKeyString]
        /// This is an atypical way to generate standard pack URIs due to a simple assumption about the structure
        /// of our assemblies. Namely the base name of the assembly (the assembly name without the extension)
        /// is the same as the base name of the WPF file embedding the resources. This is quite a safe and useful
        /// assumption.
        /// </summary>
        /// <param name="typeInAssembly">A type known to be in interested assembly, and thus should be in the same namespace as a WPF resource dictionary file</param>
        /// <returns>A URI capable of pointing up specific resources in the embedded WPF resource dictionary file</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "typeInAssembly",
            Justification = "this is a check on the way in, although the code analysis tools haven't figured it out")]
        public static string GetPackUriDllReference(Type typeInAssembly)
        {
            if (null == typeInAssembly)
            {
                throw new ArgumentNullException("typeInAssembly");
            }
            var resourceAssemblyName = typeInAssembly.Assembly.GetName();
            var assemblyName = resourceAssemblyName.Name;
            // The full four-part version is used, so the assembly name must carry a version.
            var assemblyVersion = resourceAssemblyName.Version.ToString();
            var publicKeyString = resourceAssemblyName.GetPublicKeyTokenString();
            // With no token string the ";token" segment is left out entirely instead of being left
            // empty.
            if (string.IsNullOrEmpty(publicKeyString))
            {
                publicKeyString = string.Empty;
            }
            else
            {
                publicKeyString = ";" + publicKeyString;
            }

            return string.Format(CultureInfo.InvariantCulture, "/{0};v{1}{2}", assemblyName, assemblyVersion, publicKeyString);
        }
    }
}
