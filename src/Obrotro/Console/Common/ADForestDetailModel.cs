using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Class to hold the forest information
    /// </summary>
    public class ADForestDetailModel : MarshalByRefObject
    {
        /// <summary>
        /// Forest details passed by reference across AppDomains.
        /// </summary>
        public string Name { get; set; }
        public string RootDomain { get; set; }
        public string[] Domains { get; set; }
        public string[] Sites { get; set; }
        public string[] TrustedForests { get; set; }
        /// <summary>
        /// Set when the lookup was incomplete.
        /// </summary>
        public bool PossibleLookupFailure { get; set; }

        /// <summary>
        /// Forest properties that have been fetched.
        /// </summary>
        public ForestProperty PropertiesFetched { get; set; }

    } // End Class ADForestDetailModel
}
