/*
 * Plain settings objects with get/set properties and no logic. DeserializeHelper fills them from
 * JSON. ConfigData holds a URL, credentials and integer mode values. DirectorConfigData inherits
 * all of those and adds domain, site and client identifiers. AgentConfigData holds the agent's own
 * timeouts, intervals and log level.
 */
namespace ProbeEndPoint
{
    /// <summary>
    /// Storefront Config data
    /// </summary>
    public class ConfigData
    {
        public string Url { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int StorefrontSiteAggregation { get; set; }
        public int AuthenticationMode { get; set; }
        public string MFARegistrationKey { get; set; }
    }

    /// <summary>
    /// Director Config data
    /// </summary>
    public class DirectorConfigData : ConfigData
    {
        /// <summary>
        /// Because this type derives from ConfigData, one JSON object can carry both the base
        /// fields and these, and a DirectorConfigData can be passed wherever a ConfigData is
        /// expected.
        /// </summary>
        public string Domain { get; set; }
        public string SiteName { get; set; }
        public string SiteId { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string CustomerId { get; set; }
    }

    public class AgentConfigData
    {
        /// <summary>
        /// These two keep 90 and 60 when the JSON leaves them out, because the serializer only sets
        /// properties present in the input. The other integers in this class fall back to 0.
        /// </summary>
        public int SFTimeOut { get; set; } = 90;
        public int PingTimeOut { get; set; } = 60;
        public int Id { get; set; }
        public int LaunchTimeOut { get; set; }
        public int HeartBeatInterval { get; set; }
        public int ConfigFetchInterval { get; set; }
        public int ProbeScheduleInterval { get; set; }
        public int staging { get; set; }
        public int region { get; set; }
        public int LogLevel { get; set; }

    }
}
