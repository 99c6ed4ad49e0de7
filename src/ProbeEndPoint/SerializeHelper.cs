/*
 * Defines the payload shapes for probe results, configuration, sessions and logoffs, plus a lazily
 * created singleton that turns each into a JSON string with JavaScriptSerializer. Property names
 * become JSON keys as written, so lowercase ones such as siteId stay lowercase. Every serializer
 * method catches exceptions, logs them through LogFactory.Instance and returns null, so LogFactory
 * must be initialized and callers must handle a null body.
 */
using System;
using System.Collections.Generic;

namespace ProbeEndPoint
{
    public enum ProbeType
    {
        Applications = 0,
        /// <summary>
        /// Desktops takes the implicit value 1.
        /// </summary>
        Desktops
    }

    /// <summary>
    /// Pairs one probe result with the site it belongs to; this whole object is what
    /// GetPublishProbeResultsRequest serializes.
    /// </summary>
    public class PublishProbeItem
    {
        public String siteId { get; set; }
        public ProbeResultItem probeResult { get; set; }
    }

    public class ProbeResultItem
    {
        public int EndPointId { get; set; }
        public int ConfigId { get; set; }
        public ProbeType ProbeType { get; set; }
        public string UserName { get; set; }
        public Int64 ProbeLaunchTime { get; set; }
        public bool FinalResult { get; set; }
        public string ApplicationId { get; set; }
        /// <summary>
        /// Holds one entry per probe stage; each StageName is a free string, not the ProbeStageName
        /// enum.
        /// </summary>
        public List<ProbeStageItem> StageResults { get; set; }
        public int AuthType { get; set; }
    }

    /// <summary>
    /// Failure codes 1 to 5 line up with the stage numbers in ProbeStageName; only StatusCode has a
    /// success value, 6.
    /// </summary>
    public enum StatusCode
    {
        None = 0,
        StoreFrontRechabilityFailed = 1,
        StoreFrontAuthenticationFailed = 2,
        StoreFrontEnumerationFailed = 3,
        IcaFileDownloadFailed = 4,
        AppLaunchFailed = 5,
        AppLaunchSuccess = 6
    }

    public enum ProbeStageName
    {
        Unknown = 0,
        StorefrontReachable = 1,
        StorefrontAuthentication = 2,
        StorefrontEnumeration = 3,
        IcaFileDownload = 4,
        ApplicationLaunch = 5
    }

    public class ProbeStageItem
    {
        public string StageName { get; set; }
        public bool Result { get; set; }
        public int TimeTaken { get; set; }
        public string StageLog { get; set; }

    }

    /// <summary>
    /// Bundles the three configuration objects so GetAllConfigData can emit them as one JSON
    /// document.
    /// </summary>
    public class AllConfigData
    {
        public ConfigData sfConfigData { get; set; }
        public DirectorConfigData dirConfigData { get; set; }
        public AgentConfigData agentConfigData { get; set; }
    }

    public class ProbeSessionItem
    {
        public string siteId { get; set; }
        public string userName { get; set; }
        public string endpointName { get; set; }
        public string machineName { get; set; }
    }

    /// <summary>
    /// sessionIds is serialized as a JSON array of strings.
    /// </summary>
    public class ProbeLogoffItem
    {
        public string operation { get; set; }
        public string siteId { get; set; }
        public ICollection<string> sessionIds { get; set; }
    }

    /// <summary>
    /// Holds no instance state; each method creates its own JavaScriptSerializer, so calls never
    /// share a serializer.
    /// </summary>
    public class SerializeHelper
    {
        private static readonly object _singletonLock = new object();
        private static volatile SerializeHelper _instance;
        public static SerializeHelper Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // the inner test stops two threads that both saw null from creating two instances,
                // and volatile makes the stored reference visible to other threads.
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new SerializeHelper();
                        }
                    }
                }
                return _instance;
            }
        }

        public string GetPublishProbeResultsRequest(PublishProbeItem publishProbeItem)
        {
            string body = null;
            try
            {
                // A serialization failure is caught below, so the method returns null rather than
                // throwing.
                body = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(publishProbeItem);
            }
            catch (Exception ex)
            {
                // If LogFactory has not been initialized, Instance is null and this call throws
                // from inside the catch.
                LogFactory.Instance.Err("Exception in Serialize GetPublishProbeResultsRequest: " + ex.ToString());
            }

            return body;
        }

        /// <summary>
        /// Same pattern for a ConfigData object: JSON on success, null after a logged failure.
        /// </summary>
        public string GetConfigDataSFRequest(ConfigData configData)
        {
            string body = null;
            try
            {
                body = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(configData);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in Serialize GetConfigDataRequestSf: " + ex.ToString());
            }

            return body;
        }

        /// <summary>
        /// Serializes a DirectorConfigData the same way; the log text names it
        /// GetConfigDataRequestDir, so search logs by that string.
        /// </summary>
        public string GetConfigDataDirRequest(DirectorConfigData directorConfigData)
        {
            string body = null;
            try
            {
                body = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(directorConfigData);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in Serialize GetConfigDataRequestDir: " + ex.ToString());
            }

            return body;
        }

        public string GetConfigDataAgentRequest(AgentConfigData agentConfigData)
        {
            string body = null;
            try
            {
                body = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(agentConfigData);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in Serialize GetConfigDataRequestAgent: " + ex.ToString());
            }

            return body;
        }

        /// <summary>
        /// An exception from any of the three nested objects is caught here too, and the whole body
        /// becomes null.
        /// </summary>
        public string GetAllConfigData(AllConfigData allConfigData)
        {
            string body = null;
            try
            {
                body = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(allConfigData);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in Serialize GetAllConfigData: " + ex.ToString());
            }

            return body;
        }

        public string GetProbeSessionRequest(ProbeSessionItem probeSessionItem)
        {
            string body = null;
            try
            {
                body = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(probeSessionItem);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in Serialize GetProbeSessionRequest: " + ex.ToString());
            }

            return body;
        }

        /// <summary>
        /// The operation string is copied into the JSON unchanged; nothing here checks its value.
        /// </summary>
        public string GetProbeSessionLogoffRequest(ProbeLogoffItem probeLogoffItem)
        {
            string body = null;
            try
            {
                body = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(probeLogoffItem);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in Serialize GetProbeSessionLogoffRequest: " + ex.ToString());
            }

            return body;
        }
    }
}
