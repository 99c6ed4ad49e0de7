namespace ProbeEndPoint
{
    /// <summary>
    /// The settings the wizard pages share: each page reads it on Load and writes it on Next.
    /// AuthenticationMode: 0 store, 1 gateway, 2 gateway with registration key.
    /// </summary>
    public class FormData
    {
        public int AuthenticationMode { get; set; }
        public string StorefrontURL { get; set; }
        public string StorefrontUsername { get; set; }
        public string StorefrontPassword { get; set; }
        public string NetscalerGatewayUrl { get; set; }
        public string NetscalerGatewayUserName { get; set; }
        public string NetscalerGatewayPassword { get; set; }
        public string MFARegistrationKey { get; set; }
        public bool? SiteAggregationCheckBoxChecked { get; set; }

        public bool? CloudCheckBoxChecked { get; set; }
        public string ObrotroDirectorURL { get; set; }
        public string ObrotroDirectorUsername { get; set; }
        public string ObrotroDirectorPassword { get; set; }
        public string ObrotroDirectorDomain { get; set; }
        public string ObrotroSiteId { get; set; }
        public string ObrotroSiteName { get; set; }
        public string CloudClientID { get; set; }
        public string CloudSecretKey { get; set; }
        public string CloudCustomerId { get; set; }

        /// <summary>Cloud region and staging environment, from the agent settings.</summary>
        public int Region { get; set; }
        public int Stage { get; set; }
    }
}
