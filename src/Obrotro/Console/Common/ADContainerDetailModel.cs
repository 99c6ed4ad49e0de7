using System;
using System.DirectoryServices;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Directory container details; the live DirectoryEntry travels by reference with the model.
    /// </summary>
    public class ADContainerDetailModel : ADBaseModel
    {
        /// <summary>
        /// Container name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Container type
        /// </summary>
        public ContainerType Type { get; set; }

        /// <summary>
        /// DirectoryEntry
        /// </summary>
        /// <remarks>
        /// This should not be serialized, but we need to make it marshal by reference.
        /// </remarks>
        public DirectoryEntry DirectoryEntry { get; set; }

        /// <summary>
        /// Container properties that have been fetched.
        /// </summary>
        public ContainerProperty PropertiesFetched { get; set; }
    } // End Class ADContainerDetailModel
}
