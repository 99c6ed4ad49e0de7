using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Derives from MarshalByRefObject, so across an AppDomain boundary callers get a proxy rather
    /// than a copy.
    /// </summary>
    public class ADBaseModel : MarshalByRefObject
    {
        public string Domain { get; set; }
        public string Forest { get; set; }
        public string Guid { get; set; }
        public string DistinguishedName { get; set; }
        public string CanonicalName { get; set; }

        /// <summary>
        /// When we are unable to lookup details, property is indicated.
        /// </summary>
        public bool PossibleLookupFailure { get; set; }

        /// <summary>
        /// For AD, this is used for LDAP paths to lookup members from DNs
        /// </summary>
        public string DirectoryServer { get; set; }
    } // End Class AdBaseModel
}
