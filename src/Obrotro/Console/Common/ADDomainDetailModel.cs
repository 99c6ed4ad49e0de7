using System;
using System.DirectoryServices;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Domain details passed by reference across AppDomains.
    /// </summary>
    public class ADDomainDetailModel : MarshalByRefObject
    {
        public string Forest { get; set; }
        public string Parent { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// This should not be serialized, but we need to make it marshal by reference.
        /// </summary>
        public DirectoryEntry DirectoryEntry { get; set; }
        public string[] Children { get; set; }
        public string Sid { get; set; }
        public Guid Guid { get; set; }
        public string NetBiosName { get; set; }
        public string DistinguishedName { get; set; }
        public string[] Controllers { get; set; }
        public string DefaultController { get; set; }
        public string[] TrustedDomains { get; set; }
        public string[] UpnSuffixes { get; set; }
        /// <summary>
        /// When we are unable to lookup details, property is indicated.
        /// </summary>
        public bool PossibleLookupFailure { get; set; }

        /// <summary>
        /// Domain properties that have been fetched.
        /// </summary>
        public DomainProperty PropertyFetched { get; set; }
    } // End Class ADDomainDetailModel
}
