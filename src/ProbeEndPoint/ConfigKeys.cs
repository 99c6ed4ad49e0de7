namespace ProbeEndPoint
{
    /// <summary>
    /// Positions in ConfigManager.keyNamesSF, in the order the store settings are written.
    /// </summary>
    public enum KeysSF
    {
        Url,
        UserName,
        Password,
        SiteAggregation,
        AuthMode,
        MFARegistrationKey
    }

    /// <summary>
    /// Positions in ConfigManager.keyNamesDir, in the order the Director settings are written.
    /// </summary>
    public enum KeysDir
    {
        Url,
        UserName,
        Password,
        Domain,
        SiteName,
        SiteId,
        ClientId,
        ClientSecretKey,
        CustomerId
    }

    /// <summary>
    /// Positions in ConfigManager.keyNamesAgent: id, sftimeout, pingtimeout, heartbeat,
    /// configfetch, probeschedule, launchtimeout, staging, region, loglevel.
    /// </summary>
    public enum KeysAgent
    {
        Id,
        SFTimeOut,
        PingTimeOut,
        HeartBeat,
        ConfigFetch,
        ProbeSchedule,
        LaunchTimeOut,
        staging,
        region,
        LogLevel
    }

    /// <summary>
    /// Cloud region in the agent settings; DirectorService treats 1 and above as production.
    /// </summary>
    public enum Region
    {
        US = 1,
        Japan = 2,
        USGov = 3
    }

    /// <summary>
    /// Cloud staging environment in the agent settings, used when no production region is set.
    /// </summary>
    public enum Staging
    {
        xaxdsf = 1,
        stagingjp = 2,
        stagingus = 3
    }
}
