namespace Obrotro.Console.Common
{
    /// <summary>
    /// Name and content are kept in the PropertyBag inherited from ModelBase, not in fields. Clone
    /// goes through CloneObjectWithPropertyBag.
    /// </summary>
    public class FileNameAndContentModel : ModelBase, System.ICloneable
    {
        /// <summary>
        /// Constructor of file name and content.
        /// </summary>
        /// <param name="fileName">File name for the content.</param>
        /// <param name="content">Content corresponding to the file name.</param>
        public FileNameAndContentModel(string fileName, string content)
        {
            this.FileName = fileName;
            this.Content = content;
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        public string FileName
        {
            get
            {
                // Each value is read through the property bag, so change notification and cloning
                // follow the bag's rules.
                return this.PropertyBag.GetAuto<string>();
            }
            set
            {
                this.PropertyBag.SetAuto(value);
            }
        }

        /// <summary>
        /// Gets or sets the file content.
        /// </summary>
        public string Content
        {
            get
            {
                return this.PropertyBag.GetAuto<string>();
            }
            set
            {
                this.PropertyBag.SetAuto(value);
            }
        }

        /// <summary>
        /// Gets the cloned copy of this object.
        /// </summary>
        /// <returns>A cloned copy of this object.</returns>
        public object Clone()
        {
            return this.CloneObjectWithPropertyBag();
        }
    }

}
