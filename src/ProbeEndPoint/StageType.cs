namespace ProbeEndPoint
{
    /// <summary>
    /// Stage ids as ProbeStageResults takes them, with the values of ProbeStageName: Launch is the
    /// launch file download, Duration the launch itself.
    /// </summary>
    public static class StageType
    {
        public const int Reachability = (int)ProbeStageName.StorefrontReachable;
        public const int Authentication = (int)ProbeStageName.StorefrontAuthentication;
        public const int Enumeration = (int)ProbeStageName.StorefrontEnumeration;
        public const int Launch = (int)ProbeStageName.IcaFileDownload;
        public const int Duration = (int)ProbeStageName.ApplicationLaunch;
    }
}
