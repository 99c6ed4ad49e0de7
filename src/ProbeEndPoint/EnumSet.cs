/*
 * Holds two enums and two sets of address constants, each set offering Stage, StageJP, StageGOV
 * and production variants as compile-time strings.
 */
namespace ProbeEndPoint
{
    public enum CwsService
    {
        XAXD,
        XAXDTestControlPlane1,
        XAXDDevControlPlane1,
        XAXDStagTestControlPlane1,
        XM
    };

    public enum CwsFeature
    {
        XenAppEssential,
        MTAdmin,
        MTSite,
        ODataCloudAuth,
        XDSecurityAnalyticsActions,
        ApplicationProbing
    };

    /// <summary>
    /// The templates carry bracketed tokens such as [service] and [customer] that stay literal text
    /// here; only Prod also has a [domain] token, so it needs one more substitution than the
    /// staging templates.
    /// </summary>
    public static class RoutingTemplateUri
    {
        public const string Stage = "https://[service].ctxwsstgapi.net/[customer]";
        public const string StageJP = "https://[service].citrixstagingapi.jp/[customer]";
        public const string StageGOV = "https://[service].ctxwsstgapi.us/[customer]";
        public const string Prod = "https://[service].citrixworkspacesapi.[domain]/[customer]";
    }

    public static class TrustServiceUrl
    {
        public const string StagingUrl = "https://trust.ctxwsstgapi.net/";
        public const string StagingJPUrl = "https://trust.citrixstagingapi.jp/";
        public const string StagingGOVUrl = "https://trust.ctxwsstgapi.us/";
        public const string Url = "https://trust.citrixworkspacesapi.[domain]/";
    }
}
