namespace ProbeEndPoint
{
    /// <summary>
    /// One resource (app or desktop) the store lists for the signed-in user.
    /// </summary>
    public class ApplicationInfo
    {
        /// <summary>
        /// The published name shown to the user.
        /// </summary>
        public string AppTitle { get; set; }

        /// <summary>
        /// The store's resource id, "prefix.name".
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The desktop's id on the broker; null for an app.
        /// </summary>
        public string DesktopId { get; set; }
    }
}
