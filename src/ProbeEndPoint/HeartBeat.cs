/*
 * Sends a periodic heartbeat to the director service and keeps the endpoint registered there.
 * StartWorker reads the interval in minutes from the agent configuration, marks the worker running
 * and schedules HeartBeatTask through TaskScheduler. Each run re-reads the director and agent
 * configuration, copies it into the DirectorService singleton, logs on when no director URI is set
 * yet, and posts a JSON HeartBeatData. While the agent id is -1, the run also stores the id the
 * director returns. Each run schedules the next one and keeps its token in _scheduleToken, which
 * StopWorker uses to cancel the pending run.
 */
using ProbeEndPoint.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.IO.Pipes;
using System.Runtime.CompilerServices;


namespace ProbeEndPoint
{
    internal class HeartBeat
    {
        /// <summary>
        /// Shared by every run: StartWorker sets both fields, and each HeartBeatTask reuses
        /// _defaultTimeSpan as the delay before the next run.
        /// </summary>
        protected static AgentConfigData _agentConfigData;
        protected static TimeSpan _defaultTimeSpan;
        /// <summary>
        /// Holds the token of the latest schedule. Starting at UninitializedToken lets StopWorker
        /// skip Cancel when nothing was ever scheduled.
        /// </summary>
        private int _scheduleToken = TaskScheduler.UninitializedToken;
        private static readonly object _singletonLock = new object();
        /// <summary>
        /// Volatile, together with the double check under _singletonLock in Instance, so that
        /// concurrent first callers all get the same HeartBeat.
        /// </summary>
        private static volatile HeartBeat _instance;
        /// <summary>
        /// Keeps StartWorker from scheduling twice and is checked by each run; StopWorker clears
        /// it.
        /// </summary>
        public bool Running { get; protected set; }
        public static HeartBeat Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                            _instance = new HeartBeat();
                    }
                }
                return _instance;
            }
        }

        public void StartWorker()
        {
            if (!Running)
            {
                try
                {
                    _agentConfigData = ConfigManager.RetrieveConfigAgent();
                    // The constructor is TimeSpan(days, hours, minutes, seconds), so a
                    // HeartBeatInterval of 5 gives five minutes. A null config or any exception
                    // here falls through to the ten-minute default below.
                    _defaultTimeSpan = new System.TimeSpan(0, 0, _agentConfigData.HeartBeatInterval, 0);
                }
                catch (Exception e)
                {
                    LogFactory.Instance.Info("Error in setting Heartbeat Interval value from registry. Setting to default");
                    LogFactory.Instance.Info(e.Message);
                    _defaultTimeSpan = new System.TimeSpan(0, 0, 10, 0);
                }
                Running = true;
                LogFactory.Instance.Info("Starting heart beat worker");
                // The first heartbeat is scheduled one interval after start, not sent immediately.
                _scheduleToken = TaskScheduler.Instance.Schedule(HeartBeatTask, true, _defaultTimeSpan);
            }
        }
        public void StopWorker()
        {
            Running = false;
            // Cancels the pending run, whose token every schedule keeps.
            if (_scheduleToken != TaskScheduler.UninitializedToken)
            {
                TaskScheduler.Instance.Cancel(_scheduleToken);
            }
            LogFactory.Instance.Info("Stopping heart beat worker");
        }
        private void HeartBeatTask(object state)
        {
            try
            {
                LogFactory.Instance.Info("Running task for heart beat");

                if (Running)
                {
                    try
                    {
                        // Read on every run, so configuration stored through Listener takes effect
                        // at the next heartbeat without a restart.
                        DirectorConfigData dirConfigData = ConfigManager.RetrieveConfigDir();
                        AgentConfigData agentConfigData = ConfigManager.RetrieveConfigAgent();
                        if (dirConfigData == null)
                        {
                            LogFactory.Instance.Info("Director url not configured, skipping task. Rescheduling");
                            _scheduleToken = TaskScheduler.Instance.Schedule(HeartBeatTask, true, _defaultTimeSpan);
                            return;
                        }

                        // Read before the configured URL is copied in: no URI means no session yet.
                        var logOnNeeded = string.IsNullOrEmpty(DirectorService.Instance.DirectorUri);
                        if (DirectorService.Instance != null)
                        {
                            if (dirConfigData.Url != null)
                            {
                                // A null configured Url leaves any URI already on DirectorService
                                // unchanged. The other fields are overwritten even with null
                                // values.
                                DirectorService.Instance.DirectorUri = dirConfigData.Url;
                            }
                            DirectorService.Instance.UserName = dirConfigData.UserName;
                            DirectorService.Instance.Password = dirConfigData.Password;
                            DirectorService.Instance.Domain = dirConfigData.Domain;
                            DirectorService.Instance.ClientId = dirConfigData.ClientId;
                            DirectorService.Instance.SecretKey = dirConfigData.ClientSecret;
                            DirectorService.Instance.CustomerId = dirConfigData.CustomerId;
                            DirectorService.Instance.Staging = agentConfigData.staging;
                            DirectorService.Instance.Region = agentConfigData.region;
                        }
                        // This branch is reached only when the URL was still empty. Url set in the
                        // configuration selects LogOn; a null Url selects LogOnCloud. A non-null
                        // return value is treated as an error message.
                        if (logOnNeeded)
                        {
                            string logonMessage = dirConfigData.Url!=null? DirectorService.Instance.LogOn() : DirectorService.Instance.LogOnCloud();
                            if (logonMessage != null)
                                throw new Exception(logonMessage);
                        }

                        try
                        {
                            int utcOffsetInMinutes = 0;
                            try
                            {
                                // Minutes east of UTC for the local zone at this instant,
                                // including daylight saving: UTC+05:30 gives 330 and UTC-05:00
                                // gives -300. If the lookup fails, the heartbeat still goes out
                                // with 0.
                                utcOffsetInMinutes = Convert.ToInt32(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes);
                            }
                            catch (Exception e)
                            {
                                LogFactory.Instance.Err("HeartbeatTask timeoffset Exception: " + e.ToString()); 
                            }

                            HeartBeatData heartbeatData = new HeartBeatData()
                            {
                                siteId = dirConfigData.SiteId,
                                endpointName = Globals.EndPointName,
                                endpointVersion = Globals.EndPointVersion,
                                timezoneOffsetInMinutes = utcOffsetInMinutes
                            };

                            // -1 marks an endpoint the director has not registered yet, and its
                            // heartbeat is sent without an endpointId value.
                            if (agentConfigData.Id != -1)
                            {
                                heartbeatData.endpointId = agentConfigData.Id;
                            }
                            // The JSON keys are the HeartBeatData property names, such as siteId
                            // and timezoneOffsetInMinutes.
                            string heartbeatDataSerialized = new JavaScriptSerializer().Serialize(heartbeatData);
                            SendProbeEndpointHeartbeatResponse heartbeatResponseObject = DirectorService.Instance.SendProbeEndpointHeartbeat(heartbeatDataSerialized);

                            // On the first successful heartbeat the returned id is stored. Later
                            // runs reload the agent configuration, so they send that id and skip
                            // this branch. A null response leaves the id at -1, and registration
                            // is tried again on the next run.
                            if (heartbeatResponseObject != null && agentConfigData.Id == -1)
                            {
                                agentConfigData.Id = heartbeatResponseObject.SendProbeEndpointHeartbeatResult;
                                ConfigManager.StoreConfigAgent(agentConfigData);
                                LogFactory.Instance.Info(String.Format("Registered this endpoint on Director. Endpoint id: {0}", agentConfigData.Id));
                            }
                        }
                        catch (Exception ex)
                        {
                            LogFactory.Instance.Err("Task for heart beat failed with exception: " + ex.ToString());
                            // Any failure while building or sending the heartbeat logs off the
                            // director session before the exception reaches the outer catch. A
                            // logon failure thrown above skips this LogOff.
                            DirectorService.Instance.LogOff();
                            throw;
                        }
                    }
                    catch
                    {
                        // Rethrows unchanged, so logon failures and send failures both end in the
                        // outer catch, which logs and reschedules.
                        throw;
                    }
                }
                // The next run is scheduled with the same interval that StartWorker set.
                _scheduleToken = TaskScheduler.Instance.Schedule(HeartBeatTask, true, _defaultTimeSpan);
            }
            catch (Exception ex)
            {
                // A failed run is logged and rescheduled with the same interval, so a bad
                // configuration or an unreachable director does not end the heartbeat loop.
                LogFactory.Instance.Err("Task for heart beat failed with exception: " + ex.ToString());
                _scheduleToken = TaskScheduler.Instance.Schedule(HeartBeatTask, true, _defaultTimeSpan);
                LogFactory.Instance.Err("Re-scheduling heart beat task with default time span.");
            }
        }
    }
}
