using System.Collections.Generic;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Represents an entry under an AD domain, which may be a container, an AD object (such 
    /// as a computer or a group), or a domain.
    /// </summary>
    public sealed class ADDirectoryEntryModel
    {
        /// <summary>
        /// Name of the entry.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// DirectoryEntry path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Forect the entry is in.
        /// </summary>
        public string Forest { get; set; }

        /// <summary>
        /// Parent object, if this is represents a tree item (!SearchChildren).
        /// </summary>
        public ADDirectoryEntryModel Parent { get; set; }

        /// <summary>
        /// Children objects, if this is represents a tree item (!SearchChildren).
        /// </summary>
        public IEnumerable<ADDirectoryEntryModel> Children { get; set; }

        /// <summary>
        /// Generic tag property.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Can this container contain AD computers?
        /// </summary>
        public bool CanContainComputer { get; set; }

        /// <summary>
        /// Can this container indirectly contain AD computers?
        /// </summary>
        public bool CanIndirectlyContainComputer { get; set; }

        /// <summary>
        /// Tree and list controls show Name; a null Name shows as empty text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
