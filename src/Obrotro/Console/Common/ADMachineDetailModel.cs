using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Computer account details; the SamName and SamAccountName fields are separate and can be set
    /// independently.
    /// </summary>
    public class ADMachineDetailModel : ADBaseModel
    {
       /// <summary>
        /// User sAMAccountName
        /// </summary>
        public string SamName { get; set; }
        public string SamAccountName { get; set; }
        public string DnsName { get; set; }
        public string Sid { get; set; }
        public IEnumerable<string> ServicePrincipalNames { get; set; }
        public string[] IPAddress { get; set; }
        /// <summary>
        /// Records how the IP addresses were obtained.
        /// </summary>
        public MachineIPAddressResolveMethod IPAddressResolveMethod { get; set; }
        public bool Enabled { get; set; }
        public bool Locked { get; set; }

        /// <summary>
        /// Machine properties the have been fetched.
        /// </summary>
        public MachineProperty PropertiesFetched { get; set; }

        /// <summary>
        /// This should not be serialized, but we need to make it marshal by reference.
        /// </summary>
        public DirectoryEntry DirectoryEntry { get; set; }
    } // End Class ADMachineDetailModel
}
