using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Domains are identified only by name, so entries from different forests that share a name
    /// compare equal.
    /// </summary>
    public sealed class ADDomainModel
    {
        public ADDomainModel()
        {
        }

        /// <summary>
        /// Object name
        /// </summary>		
        public string Name { get; set; }

        /// <summary>
        /// Parent container name
        /// </summary>
        public string ForestName { get; set; }

        /// <summary>
        /// Directory entry, which provides the scope for all AD cmdlets.
        /// </summary>
        public ADDirectoryEntryModel DirectoryEntry { get; set; }

        /// <summary>
        /// Generic tag property.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Throws when Name is null. The check is case-insensitive, as is GetHashCode, so "corp"
        /// and "CORP" land in the same hash bucket.
        /// </summary>
        public override bool Equals(object obj)
        {
            var directory = obj as ADDomainModel;
            return directory != null && Name.Equals(directory.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Throws ArgumentNullException when Name is null.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }
    }
}
