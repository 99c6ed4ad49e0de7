/*
 * Queued probe results are sent to the Director server by a chain of self-rescheduling runs on the
 * shared TaskScheduler. StartWorker schedules the first run, and each run schedules the next one,
 * storing its token in _scheduleToken so that StopWorker can cancel the pending run. Each run
 * takes one result at a time from IntraServiceChannel and reloads the Director and agent
 * configuration into DirectorService, logging on if needed. It then turns the result's stage list
 * into ProbeStageItem entries and publishes them with the site id. When Running is false, a run
 * publishes nothing but still schedules the next run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ProbeEndPoint;
using ProbeEndPoint.Exceptions;

namespace ProbeEndPoint
{
    /// <summary>
    /// Singleton that drains the queued probe results and posts each one to the Director server,
    /// polling every second.
    /// </summary>
    internal class PublishResults
    {
        /// <summary>
        /// Poll every 1 s; after an unexpected failure, the retry waits 2 s.
        /// </summary>
        protected static TimeSpan _defaultTimeSpan = new TimeSpan(0, 0, 0, 1);
        private static readonly TimeSpan _defaultRetrySpan = new TimeSpan(0, 0, 0, 2);
        /// <summary>
        /// Each schedule call overwrites this token, so StopWorker cancels only the most recently
        /// scheduled run; UninitializedToken means no run was ever scheduled, and Cancel is
        /// skipped.
        /// </summary>
        private int _scheduleToken = TaskScheduler.UninitializedToken;
        private static readonly object _singletonLock = new object();
        private static volatile PublishResults _instance;

        public bool Running { get; protected set; }

        /// <summary>
        /// The lazily created instance is shared by every caller, so StartWorker and StopWorker act
        /// on the same Running flag and token.
        /// </summary>
        public static PublishResults Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                            _instance = new PublishResults();
                    }
                }
                return _instance;
            }
        }

        public void StartWorker()
        {
            // A second StartWorker call while Running is true does nothing, so only one chain of
            // runs is started.
            if (!Running)
            {
                Running = true;
                LogFactory.Instance.Info("Starting publish results worker");
                // The first run starts 1 s after StartWorker, and every later run is scheduled by
                // the run before it.
                _scheduleToken = TaskScheduler.Instance.Schedule(PublishResultsTask, true, _defaultTimeSpan);
            }
        }
        public void StopWorker()
        {
            // Running is read only at the start of each run, so a run already inside the
            // publishing loop finishes the results it counted.
            Running = false;
            if (_scheduleToken != TaskScheduler.UninitializedToken)
            {
                TaskScheduler.Instance.Cancel(_scheduleToken);
            }
            LogFactory.Instance.Info("Stopped publish results worker");
        }

        /// <summary>
        /// Periodically spawns the thread to process all the results received 
        /// after running the launch stage(probe).
        /// </summary>
        /// <param name="state"></param>
        private void PublishResultsTask(object state)
        {
            try
            {
                // When this check fails, the block is skipped, but the schedule call after it
                // still runs, so polling goes on at the 1 s interval.
                if (Running)
                {
                    // The count is taken once, so only results already queued at this point are
                    // published during this run.
                    var resultsCount = IntraServiceChannel.Instance.GetResultsCount();

                    while (resultsCount > 0)
                    {
                        ResultItem res = IntraServiceChannel.Instance.RetrieveResults();
                        // A null result does not decrement resultsCount, so the loop keeps polling
                        // until that many non-null results are taken.
                        if (res != null)
                        {
                            LogFactory.Instance.Info(String.Format("Publishing result. {0}: {1}, Config Id: {2}", res.ProbeType == ProbeType.Applications ? "AppId" : "DesktopId", res.AppId, res.RuleId));

                            // Configuration is read again for each result, so a change stored
                            // between two results applies from the next result.
                            DirectorConfigData dirConfigData = ConfigManager.RetrieveConfigDir();
                            AgentConfigData agentConfigData = ConfigManager.RetrieveConfigAgent();
                            if (dirConfigData == null)
                            {
                                LogFactory.Instance.Info("Director url not configured, skipping task. Rescheduling");
                                // The return skips the schedule call after the loop, so only one
                                // run is pending; results that were counted but not yet taken stay
                                // queued for that run.
                                _scheduleToken = TaskScheduler.Instance.Schedule(PublishResultsTask, true, _defaultTimeSpan);
                                // The dequeued result goes back in the queue, and the rescheduled
                                // run continues with the rest.
                                IntraServiceChannel.Instance.InsertResults(res);
                                return;
                            }

                            var logOnNeeded = string.IsNullOrEmpty(DirectorService.Instance.DirectorUri);
                            if (DirectorService.Instance != null)
                            {
                                // A null configured Url leaves the DirectorUri already held, but
                                // the credential fields below are always overwritten, even with
                                // null values.
                                if (dirConfigData.Url != null)
                                {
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
                            // Logon happens only while the Director URL was still empty, the same
                            // as in the heartbeat.
                            if (logOnNeeded)
                            {
                                // A non-null Url selects LogOn, and a null Url selects LogOnCloud.
                                // The thrown message goes to the outer catch, which retries after
                                // 2 s; the result already taken is not put back in the queue.
                                string logonMessage = dirConfigData.Url!=null? DirectorService.Instance.LogOn() : DirectorService.Instance.LogOnCloud();
                                if (logonMessage != null)
                                    throw new Exception(logonMessage);
                            }

                            try
                            {
                                List<ProbeStageItem> probeStageItemList = new List<ProbeStageItem>();

                                foreach (var item in res.StageResults)
                                {
                                    // StageId is cast to the ProbeStageName enum; an id with no
                                    // matching name is sent as its number.
                                    ProbeStageName probeStageName = (ProbeStageName)item.StageId;
                                    probeStageItemList.Add(new ProbeStageItem()
                                    {
                                        StageName = probeStageName.ToString(),
                                        Result = item.StageResult,
                                        TimeTaken = item.TimeTaken,
                                        StageLog = item.StageLog
                                    });
                                }

                                // The store configuration is read only for AuthenticationMode,
                                // which tells the Director how the probe authenticated.
                                var configdata = ConfigManager.RetrieveConfigSF();
                                // AuthType is 0 when no store configuration exists.
                                ProbeResultItem probeResult = new ProbeResultItem()
                                {
                                    ApplicationId = res.AppId,
                                    EndPointId = res.EndPointId,
                                    ProbeType = res.ProbeType,
                                    ConfigId = res.RuleId,
                                    UserName = res.StoreFrontUser,
                                    ProbeLaunchTime = Helper.ConvertToEpochMilliseconds(res.AppLaunchTime),
                                    FinalResult = res.RunResult,
                                    StageResults = probeStageItemList,
                                    AuthType = configdata!=null?configdata.AuthenticationMode:0
                                };
                                // The site id comes from the Director configuration read for this
                                // same result, so the result and its site always come from one
                                // read.
                                PublishProbeItem data = new PublishProbeItem()
                                {
                                    siteId = dirConfigData.SiteId,
                                    probeResult = probeResult
                                };

                                // The returned string is only logged; nothing here checks it for
                                // success, so only an exception counts as a failure.
                                string publishResult = DirectorService.Instance.PublishProbeResults(data);
                                LogFactory.Instance.Info(publishResult);
                            }
                            catch (Exception e)
                            {
                                // A publish failure is logged and drops this result; the session
                                // is cleared and the loop continues with the next result.
                                DirectorService.Instance.LogOff();
                                LogFactory.Instance.Fatal(e.Message);
                                LogFactory.Instance.Fatal("Publishing results failed");
                            }
                            // The count drops whether publishing succeeded or failed. For example,
                            // with 3 results counted and 1 failing, the loop still ends after 3
                            // non-null results.
                            resultsCount--;
                        }
                    }
                }
                // The delay counts from the end of the run. A run that spends 30 s publishing is
                // followed by the next run about 31 s after it began.
                _scheduleToken = TaskScheduler.Instance.Schedule(PublishResultsTask, true, _defaultTimeSpan);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Task for publish results failed with exception: " + ex.ToString());
                // Any exception that escapes the loop lands here, such as a failed configuration
                // read or logon. The next attempt waits the 2 s retry span instead of the 1 s
                // poll.
                _scheduleToken = TaskScheduler.Instance.Schedule(PublishResultsTask, true, _defaultRetrySpan);
                LogFactory.Instance.Err("Re-scheduling with default retry span.");
            }
        }
    }
}
