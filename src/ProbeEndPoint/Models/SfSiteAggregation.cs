namespace ProbeEndPoint.Models
{
    /// <summary>
    /// The stored StorefrontSiteAggregation setting: 1 when the store aggregates several sites.
    /// </summary>
    public enum SfSiteAggregation
    {
        Disable = 0,
        Enable = 1
    }
}
