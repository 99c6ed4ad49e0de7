/*
 * Data shapes for probe scheduling and reporting. They include JSON response wrappers for sites,
 * configured apps and desktops, heartbeats, customers and sessions, plus a job record with app,
 * rule, trigger-time and site fields, and a result record with per-stage outcomes. Each wrapper's
 * property name equals the top-level JSON key the serializer reads, so renaming a property breaks
 * parsing. The classes hold data only, with no validation of ranges such as hours or minutes.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace ProbeEndPoint
{
    public class JobItem
    {
        public string AppId { get; set; }
        public string AppBrowserName { get; set; }
        public string AppPublishedName { get; set; }
        public int RuleId { get; set; }
        public int TriggerHour { get; set; }
        public int TriggerMinute { get; set; }
        /// <summary>
        /// These three are nullable, so "not set" stays null. TriggerHour and TriggerMinute always
        /// hold a value, 0 when unset.
        /// </summary>
        public int? TriggerEndHour { get; set; }
        public int? TriggerEndMinute { get; set; }
        public int? RepetitionInterval { get; set; }
        /// <summary>
        /// An array of flags, unlike the int? DaysOfWeek on AppConfigItem and DesktopConfigItem, so
        /// the two forms are not interchangeable without a conversion.
        /// </summary>
        public bool[] DaysOfWeek { get; set; }
        public int EndPointId { get; set;  }
        public string SiteId { get; set; }
        public string SiteName { get; set; }
        public ProbeType ProbeType { get; set; }

    }

    public class ProbeStageResults
    {
        /// <summary>
        /// The parameters share the property names, so the this. qualifier is what makes each
        /// assignment target the property rather than the parameter.
        /// </summary>
        public ProbeStageResults(int StageId, bool StageResult, String StageLog, int TimeTaken)
        {
            this.StageId = StageId;
            this.StageResult = StageResult;
            this.StageLog = StageLog;
            this.TimeTaken = TimeTaken;
        }

        public int StageId { get; set; }

        public bool StageResult{ get; set; }

        public string StageLog { get; set; }

        public int TimeTaken { get; set; }
    }

    public class ResultItem
    {
        public int RuleId { get; set; }
        public string AppId { get; set; }
        public int EndPointId { get; set; }
        public string SiteId { get; set; }
        public string StoreFrontUser { get; set; }
        public DateTime AppLaunchTime { get; set; }
        public bool RunResult { get; set; }

        /// <summary>
        /// Null until assigned; nothing in this class creates the list.
        /// </summary>
        public List<ProbeStageResults> StageResults {get;set;}

        public ProbeType ProbeType { get; set; }
    }

    public class GetFeatureEnabledSitesResponse
    {
        public EnabledSites GetFeatureEnabledSitesResult { get; set; }
    }

    public class SiteItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class EnabledSites
    {
        public List<SiteItem> Sites { get; set; }
    }

    public class CustomerItem
    {
        public string CustomerId { get; set; }
        public string ServiceProfile { get; set; }

        public string Geo { get; set; }
    }

    public class AppConfigItem
    {
        public string ApplicationId { get; set;  }
        public string BrowserName { get; set; }
        public int ConfigId { get; set; }
        public string PublishedName { get; set; }
        public int ScheduledHour { get; set; }
        /// <summary>
        /// ScheduledHour is non-nullable but the minute is nullable, so a missing minute stays null
        /// while a missing hour becomes 0.
        /// </summary>
        public int? ScheduledMinute { get; set; }
        public int? ScheduledEndHour { get; set; }
        public int? ScheduledEndMinute { get; set; }
        public int? RepetitionInterval { get; set; }
        public int? DaysOfWeek { get; set; }

    }

    public class GetConfiguredAppDetailsResponse
    {
        public List<AppConfigItem> GetConfiguredAppDetailsResult { get; set; }
    }

    public class GetConfiguredDesktopDetailsResponse
    {
        public List<DesktopConfigItem> GetConfiguredDesktopDetailsResult { get; set; }
    }

    public class DesktopConfigItem
    {
        public string DesktopBrokerId { get; set;  }
        public string DesktopName { get; set; }
        public int ConfigId { get; set; }
        public int ScheduledHour { get; set; }
        public int? ScheduledMinute { get; set; }
        public int? ScheduledEndHour { get; set; }
        public int? ScheduledEndMinute { get; set; }
        public int? RepetitionInterval { get; set; }
        public int? DaysOfWeek { get; set; }
    }
    public class SendProbeEndpointHeartbeatResponse
    {
        public int SendProbeEndpointHeartbeatResult { get; set; }
    }

    public class HeartBeatData
    {
        /// <summary>
        /// When serialized, these lower-case property names become the JSON keys unchanged.
        /// </summary>
        public string siteId { get; set; }
        public string endpointName { get; set; }
        public string endpointVersion { get; set; }
        /// <summary>
        /// Nullable here, unlike endpointId in GetConfiguredAppDetailsRequest, so a heartbeat can
        /// carry no id at all.
        /// </summary>
        public int? endpointId { get; set; }
        public int timezoneOffsetInMinutes { get; set; }
    }

    public class GetConfiguredAppDetailsRequest
    {
        public string siteId { get; set; }
        public int endpointId { get; set; }
    }

    public class GetProbeSessionResponse
    {
        /// <summary>
        /// The key is GetProbeBrokerSessionsResult, which differs from the class name. JSON using a
        /// GetProbeSessionResult key would leave this null.
        /// </summary>
        public ICollection<string> GetProbeBrokerSessionsResult { get; set; }
    }
}
