using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Site details passed by reference across AppDomains.
    /// </summary>
    public class ADSiteDetailModel : MarshalByRefObject
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        /// <summary>
        /// Null when the subnets were not loaded.
        /// </summary>
        public ADSubnetModel[] Subnets { get; set; }

        /// <summary>
        /// When we are unable to lookup details, property is indicated.
        /// </summary>
        public bool PossibleLookupFailure { get; set; }

        /// <summary>
        /// Site properties the have been fetched.
        /// </summary>
        public SiteProperty PropertiesFetched { get; set; }
    }
}
