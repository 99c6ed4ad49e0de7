namespace ProbeEndpointUI
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly-typed access to the wizard's texts, the resource
    /// ProbeEndpointUI.Properties.ProbeEndpointUIStrings (Properties/ProbeEndpointUIStrings.resx).
    /// The forms build their own ResourceManager from this type's assembly.
    /// </summary>
    internal class ProbeEndpointUIStrings
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("ProbeEndpointUI.Properties.ProbeEndpointUIStrings", typeof(ProbeEndpointUIStrings).Assembly));

        internal static CultureInfo Culture { get; set; }
    }
}
