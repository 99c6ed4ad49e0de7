/*
 * Keeps the agent's list of probe jobs in step with a remote director. StartWorker reads the fetch
 * interval and schedules the first run of ConfigurationFetcherTask at the next full hour. Each run
 * logs on when the director session has no URI, asks for configured applications and, if a feature
 * toggle allows, desktops. It then clears the shared job schedule in IntraServiceChannel and
 * refills it through AddJobItem. Every run schedules the next one itself and stores its token in
 * _scheduleToken, so StopWorker can cancel the pending run after clearing Running. AddJobItem
 * turns each configured item into JobItem entries keyed by hour and minute, and only for items
 * that apply to the current weekday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.CSharp.RuntimeBinder;

namespace ProbeEndPoint
{
    /// <summary>
    /// Implementation of a configuration fetcher, which polls a DDC and checks whether new configuration
    /// data for end point monitoring is available to pull.
    /// </summary>
    internal class ConfigurationFetcher
    {
        /// <summary>
        /// Agent settings read in StartWorker, where they are used only to derive _defaultTimeSpan.
        /// </summary>
        protected static AgentConfigData _agentConfigData;

        /// <summary>
        /// Wait used after a run that ends exactly on the hour, and after a run that finds no
        /// director settings; it is ConfigFetchInterval minutes, or 30 minutes when reading that
        /// value fails.
        /// </summary>
        protected static TimeSpan _defaultTimeSpan;
        /// <summary>
        /// Five-minute wait used after a failed run, or when a run ends in a later hour than it
        /// started.
        /// </summary>
        private static TimeSpan _defaultRetrySpan = new TimeSpan(0, 0, 5, 0);

        private static readonly object _singletonLock = new object();

        /// <summary>
        /// Volatile so that the unlocked first read in Instance sees a fully constructed object
        /// written by another thread.
        /// </summary>
        private static volatile ConfigurationFetcher _instance;

        /// <summary>
        /// The token of the pending run, kept at every schedule so that StopWorker can cancel it.
        /// </summary>
        private int _scheduleToken = TaskScheduler.UninitializedToken;

        public static ConfigurationFetcher Instance {
            get
            {
                // The first check skips the lock once the instance exists; the second check, under
                // the lock, stops two threads that both saw null from each creating one.
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null) _instance = new ConfigurationFetcher();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Set by StartWorker and cleared by StopWorker; a run that finds it false does not fetch
        /// anything.
        /// </summary>
        public bool Running { get; protected set; }

        /// <summary>
        /// True only while ConfigurationFetcherTask is executing; the early return, the catch path
        /// and the normal end all reset it.
        /// </summary>
        public bool CurrentlyRunning { get; protected set; }

        public void StartWorker()
        {
            // A call while Running is already true does nothing.
            if (!Running)
            {
                try
                {
                    // Any failure while reading the agent settings, including a null result, falls
                    // back to a 30-minute interval.
                    _agentConfigData = ConfigManager.RetrieveConfigAgent();
                    _defaultTimeSpan = new TimeSpan(0, 0, _agentConfigData.ConfigFetchInterval, 0);
                }
                catch(Exception e)
                {
                    LogFactory.Instance.Info("Error in setting Config Interval value from registry. Setting to default");
                    LogFactory.Instance.Info(e.Message);
                    _defaultTimeSpan = new TimeSpan(0, 0, 30, 0);
                }
                
                Running = true;
                var currentDate = DateTime.Now;
                // The first run aligns to the next full hour, e.g. 14:37 gives 15:00; during hour
                // 23, hour 24 is not a valid DateTime hour, so midnight of the next day is used
                // instead.
                var nearestHour = currentDate.Hour == 23
                    ? currentDate.Date.AddDays(1)
                    : new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, (currentDate.Hour + 1) % 24, 0,
                        0);
                // The token is kept so that StopWorker can cancel this first run.
                _scheduleToken = TaskScheduler.Instance.Schedule(new TimerCallback(ConfigurationFetcherTask), true, nearestHour);
                LogFactory.Instance.Info("Starting configuration fetcher worker from " + nearestHour.ToString());
            }
        }

        public void StopWorker()
        {
            Running = false;

            if (_scheduleToken != TaskScheduler.UninitializedToken) TaskScheduler.Instance.Cancel(_scheduleToken);

            LogFactory.Instance.Info("Stopped configuration fetcher worker");
        }

        private void ConfigurationFetcherTask(object state)
        {
            try
            {
                LogFactory.Instance.Info("Running task for configuration Fetcher");
                // Captured before any remote call; both the hour comparison at the end and the
                // weekday chosen in AddJobItem use it.
                var executionTime = DateTime.Now;
                CurrentlyRunning = true;
                if (Running)
                {
                    // Both settings are read again on every run, so changes take effect at the
                    // next run.
                    var directorConfig = ConfigManager.RetrieveConfigDir();
                    var agentConfig = ConfigManager.RetrieveConfigAgent();

                    // Without director settings nothing can be fetched, so the run waits the full
                    // interval rather than the short retry span and leaves the existing schedule
                    // as it is.
                    if (directorConfig == null)
                    {
                        LogFactory.Instance.Info("Director url not configured, skipping task. Rescheduling");
                        _scheduleToken = TaskScheduler.Instance.Schedule(new TimerCallback(ConfigurationFetcherTask), true,
                            _defaultTimeSpan);
                        CurrentlyRunning = false;
                        return;
                    }

                    // A service without a URI has no session yet (new, or reset by LogOff); this is
                    // read before the configured URL is copied in.
                    var logOnNeeded = string.IsNullOrEmpty(DirectorService.Instance.DirectorUri);
                    if (DirectorService.Instance != null)
                    {
                        if (directorConfig.Url != null) DirectorService.Instance.DirectorUri = directorConfig.Url;
                        DirectorService.Instance.UserName = directorConfig.UserName;
                        DirectorService.Instance.Password = directorConfig.Password;
                        DirectorService.Instance.Domain = directorConfig.Domain;
                        DirectorService.Instance.ClientId = directorConfig.ClientId;
                        DirectorService.Instance.SecretKey = directorConfig.ClientSecret;
                        DirectorService.Instance.CustomerId = directorConfig.CustomerId;
                        DirectorService.Instance.Staging = agentConfig.staging;
                        DirectorService.Instance.Region = agentConfig.region;
                    }

                    //log on to the service as user
                    if (logOnNeeded)
                    {
                        // A director without a URL is handled through the cloud log-on. A non-null
                        // result from either log-on call is treated as an error text and raised
                        // here, so the outer handler retries after _defaultRetrySpan.
                        var ex = directorConfig.Url == null
                            ? DirectorService.Instance.LogOnCloud()
                            : DirectorService.Instance.LogOn();
                        if (ex != null) throw new Exception(ex);
                    }
                    try
                    {
                        try
                        {
                            // The same serialized body, holding the site id and the endpoint id,
                            // is sent for both the application query and the desktop query.
                            var appDetailsRequest = new GetConfiguredAppDetailsRequest()
                            {
                                siteId = directorConfig.SiteId,
                                endpointId = agentConfig.Id
                            };
                            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                            var payloadString = serializer.Serialize(appDetailsRequest);
                            var appDetails = DirectorService.Instance.GetConfiguredAppDetails(payloadString);

                            var desktopProbingFeatureTogglePayload = appDetailsRequest.siteId;
                            // Desktops are queried only when the director reports the toggle as on
                            // for this site; otherwise desktopDetails stays null and no desktop
                            // jobs are added.
                            var desktopProbingToggle = DirectorService.Instance.GetDesktopProbingFeatureToggle(desktopProbingFeatureTogglePayload);
                            GetConfiguredDesktopDetailsResponse desktopDetails = null;
                            if (desktopProbingToggle)
                            {
                                desktopDetails = DirectorService.Instance.GetConfiguredDesktopDetails(payloadString);
                            }

                            // The schedule is cleared only after every remote call has returned,
                            // so a failing call leaves the previous jobs in place; an error inside
                            // AddJobItem, however, leaves the schedule partly filled.
                            IntraServiceChannel.Instance.ClearJobSchedule();
                            LogFactory.Instance.Info("Cleared the existing job items");

                            if (appDetails != null)
                            {
                                AddJobItem(appDetails.GetConfiguredAppDetailsResult, agentConfig.Id, directorConfig.SiteId, directorConfig.SiteName, executionTime);
                            }
                            if (desktopDetails != null)
                            {
                                AddJobItem(desktopDetails.GetConfiguredDesktopDetailsResult, agentConfig.Id, directorConfig.SiteId, directorConfig.SiteName, executionTime);
                            }

                        }
                        catch (Exception e)
                        {
                            // Logging off resets the session, so the next run sees an empty URI
                            // and logs on again before fetching.
                            LogFactory.Instance.Err(e.ToString());
                            CurrentlyRunning = false;
                            DirectorService.Instance.LogOff();
                            throw;
                        }
                    }
                    catch (Exception e)
                    {
                        // Rethrown once more so that the outermost handler schedules the retry.
                        LogFactory.Instance.Err(e.ToString());
                        CurrentlyRunning = false;
                        throw;
                    }
                }

                //See if the retry is required. Otherwise schedule it for next fetch.
                if (DateTime.Now.Hour != executionTime.Hour)
                {
                    // The run ended in a later hour than it started, e.g. it started at 14:59:50
                    // and finished at 15:00:05, so the next run comes after _defaultRetrySpan
                    // instead of being aligned to an hour.
                    _scheduleToken = TaskScheduler.Instance.Schedule(new TimerCallback(ConfigurationFetcherTask), true,
                        _defaultRetrySpan);
                    LogFactory.Instance.Info("config fetch will be called in " + _defaultRetrySpan.ToString());
                }
                else
                {
                    // Finishing at exactly :00:00 waits the full _defaultTimeSpan; finishing at
                    // any other moment waits until the next full hour.
                    if (DateTime.Now.Minute == 0 && DateTime.Now.Second == 0)
                    {
                        _scheduleToken = TaskScheduler.Instance.Schedule(new TimerCallback(ConfigurationFetcherTask), true,
                            _defaultTimeSpan);
                        LogFactory.Instance.Info("Config fetch will be called in " + _defaultTimeSpan.ToString());
                    }
                    else
                    {
                        // Time left until the next full hour. At 14:20:15 this gives 39 min 45 s,
                        // which reaches 15:00:00; at 14:20:00 it gives 39 min 60 s, which TimeSpan
                        // normalizes to 40 min.
                        var minute = 59 - DateTime.Now.Minute;
                        var second = 60 - DateTime.Now.Second;
                        var nextHourSpan = new TimeSpan(0, 0, minute, second);
                        _scheduleToken = TaskScheduler.Instance.Schedule(new TimerCallback(ConfigurationFetcherTask),
                            true, nextHourSpan);
                        LogFactory.Instance.Info("Config fetch will be called in " + nextHourSpan.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                // Catches every failure so that it does not end the chain of runs; the next
                // attempt is scheduled after _defaultRetrySpan.
                CurrentlyRunning = false;
                LogFactory.Instance.Err("Task for configuration fetcher failed with exception: " + e.ToString());
                _scheduleToken = TaskScheduler.Instance.Schedule(new TimerCallback(ConfigurationFetcherTask), true,
                    _defaultRetrySpan);
                LogFactory.Instance.Err("Task for configuration fetcher failed. Re-scheduling with default retry span.");
            }

            CurrentlyRunning = false;

        }

        /// <summary>
        /// A null hour passes through unchanged, and AddJobItem substitutes 23 for it.
        /// </summary>
        int? ValidateHour(
            int? repetitionInterval, int? hour)
        {
            if (repetitionInterval == 0 && hour < 0 && hour > 23)
            {
                return 23;
            }
            return hour;
        }

        /// <summary>
        /// Null, or any value outside 0 to 59, becomes 0 (e.g. 75 gives 0). The result is therefore
        /// never null, so the caller's int cast and .Value reads cannot fail on it.
        /// </summary>
        int? ValidateMinute(int? minute)
        {
            if (minute != null && minute >= 0 && minute < 60)
            {
                return minute;
            }
            return 0;
        }

        /// <summary>
        /// Only 15, 30 and 60 minutes count as repeating; any other value, e.g. 45 or null, gives
        /// null, and AddJobItem then files the job once at its start time.
        /// </summary>
        int? ValidateRepetitionInterval(int? repetitionInterval)
        {
            if (repetitionInterval == 15 || repetitionInterval == 30 || repetitionInterval == 60)
            {
                return repetitionInterval;
            }
            return null;
        }

        List<Tuple<int, int>> ComputeTriggerTime(int? repetitionInterval,
            int triggerStartHour, int triggerStartMinute, int? triggerEndHour, int? triggerEndMinute)
        {
            //basedate is required to support repeating interval logic
            var triggerStart = new DateTime(1970, 1, 1, triggerStartHour, triggerStartMinute, 0);
            // The end hour and end minute must be non-null here, and a value outside the clock
            // range makes the DateTime constructor throw.
            var triggerEnd = new DateTime(1970, 1, 1, triggerEndHour.Value, triggerEndMinute.Value, 0);
            var triggerTimeList = new List<Tuple<int, int>>();
            // Start and end are both included: 9:00 to 10:00 every 30 minutes gives (9,0), (9,30),
            // (10,0). A start after the end gives an empty list, and a step past midnight moves to
            // the next day, which ends the loop.
            while (triggerStart <= triggerEnd)
            {
                triggerTimeList.Add(new Tuple<int, int>(triggerStart.Hour, triggerStart.Minute));
                triggerStart = triggerStart.AddMinutes(repetitionInterval.Value);
            }
            return triggerTimeList;
        }

        /// <summary>
        /// Reads days as digits, one per weekday with Monday first, matching how AddJobItem indexes
        /// the result; '1' means the job runs that day. An int loses leading zeros, so short
        /// strings are padded with false at the front: 11111 becomes 0011111, which is Wednesday to
        /// Sunday. Null, or more than seven digits, enables all seven days.
        /// </summary>
        bool[] ParseDays(int? days)
        {
            var result = new List<bool>();
            var daysOfWeekString = days.ToString();
            if (days != null && daysOfWeekString.Length > 0 && daysOfWeekString.Length <= 7)
            {
                result = daysOfWeekString.Select(o => o == '1').ToList();
                if (result.Count < 7)
                {
                    var daysFound = result.Count;
                    for (var i = 0; i < (7 - daysFound); i++)
                    {
                        result.Insert(0, false);
                    }
                }
                return result.ToArray();
            }
            else
            {
                result = Enumerable.Repeat(true, 7).ToList();
                return result.ToArray();
            }
        }

        /// <summary>
        /// Builds the log form of the days, one '1' or '0' per entry in array order, so seven
        /// entries give a seven-character string such as 0011111.
        /// </summary>
        string GetDaysOfWeekString(bool[] daysOfWeek)
        {
            var result = "";
            foreach (var day in daysOfWeek)
            {
                result += (day ? "1" : "0");
            }
            return result;
        }

        /// <summary>
        /// appDesktopDetails is enumerated dynamically, so each item's members are looked up at run
        /// time. A missing member throws a RuntimeBinderException, which the handlers in
        /// ConfigurationFetcherTask catch. configId is stored as the endpoint id.
        /// </summary>
        private void AddJobItem(dynamic appDesktopDetails, int configId, string siteId, string siteName,  System.DateTime startTime)
        {
            foreach (var config in appDesktopDetails)
            {
                dynamic configTypeName = config.GetType().Name;
                var jobItem = new JobItem();
                // Items whose runtime type is named AppConfigItem become application probes. Every
                // other type is read as a desktop item, with the broker id filling both AppId and
                // AppBrowserName.
                if (configTypeName == "AppConfigItem")
                {
                    jobItem.AppId = config.ApplicationId;
                    jobItem.AppBrowserName = config.BrowserName;
                    jobItem.AppPublishedName = config.PublishedName;
                    jobItem.ProbeType = ProbeType.Applications;
                }
                else
                {
                    jobItem.AppId = config.DesktopBrokerId;
                    jobItem.AppBrowserName = config.DesktopBrokerId;
                    jobItem.AppPublishedName = config.DesktopName;
                    jobItem.ProbeType = ProbeType.Desktops;
                }
                jobItem.RuleId = config.ConfigId;
                jobItem.EndPointId = configId;
                jobItem.SiteId = siteId;

                // ScheduledHour is taken without validation, unlike the minutes and the interval.
                jobItem.TriggerHour = config.ScheduledHour;
                jobItem.RepetitionInterval = ValidateRepetitionInterval(config.RepetitionInterval);
                jobItem.TriggerMinute = (int) ValidateMinute(config.ScheduledMinute);
                // Without an end hour a repeating job runs until hour 23.
                jobItem.TriggerEndHour = ValidateHour(config.RepetitionInterval, config.ScheduledEndHour) ?? 23;
                jobItem.TriggerEndMinute = ValidateMinute(config.ScheduledEndMinute);

                jobItem.DaysOfWeek = ParseDays(config.DaysOfWeek);

                jobItem.SiteName = siteName;
                if (jobItem.RepetitionInterval != null)
                {
                    // ((int)DayOfWeek + 6) % 7 maps Monday to 0 and Sunday to 6, matching
                    // ParseDays; Wednesday gives (3 + 6) % 7 = 2. Only jobs that are enabled for
                    // the weekday of the run's start time are added.
                    if (jobItem.DaysOfWeek[((int) startTime.DayOfWeek + 6) % 7] &&
                        (jobItem.RepetitionInterval == 60 || jobItem.RepetitionInterval == 30 ||
                         jobItem.RepetitionInterval == 15)
                    )
                    {
                        // One schedule entry is inserted per computed time, all sharing the same
                        // JobItem; 9:00 to 10:00 every 30 minutes gives three entries.
                        foreach (var time in ComputeTriggerTime(jobItem.RepetitionInterval, jobItem.TriggerHour,
                            jobItem.TriggerMinute, jobItem.TriggerEndHour, jobItem.TriggerEndMinute))
                            IntraServiceChannel.Instance.InsertJobSchedule(time.Item1, time.Item2, jobItem);

                        LogFactory.Instance.Info(string.Format("Added probe job. {0}: {1}, Name: {2}, Config Id: {3}, Scheduled from: {4}, Scheduled till: {5}, Repeating every: {6} mins, On days: {7}",
                                jobItem.ProbeType == ProbeType.Applications ? "AppId" : "DesktopId",
                                jobItem.AppId, jobItem.AppPublishedName, jobItem.RuleId,
                                Helper.GetTimeStringFromHourAndMinute(config.ScheduledHour,
                                    config.ScheduledMinute),
                                Helper.GetTimeStringFromHourAndMinute(jobItem.TriggerEndHour.Value,
                                    jobItem.TriggerEndMinute.Value),
                                config.RepetitionInterval,
                                GetDaysOfWeekString(jobItem.DaysOfWeek)
                            )
                        );
                    }
                }
                else if (jobItem.DaysOfWeek[((int) startTime.DayOfWeek + 6) % 7])
                {
                    // A job that does not repeat gets a single entry at its start time.
                    IntraServiceChannel.Instance.InsertJobSchedule(jobItem.TriggerHour,
                        jobItem.TriggerMinute, jobItem);
                    LogFactory.Instance.Info(string.Format("Added probe job. {0}: {1}, Name: {2}, Config Id: {3}, Scheduled at: {4}, On days: {5}",
                        jobItem.ProbeType == ProbeType.Applications ? "AppId" : "DesktopId",
                            jobItem.AppId, jobItem.AppPublishedName, jobItem.RuleId,
                            Helper.GetTimeStringFromHourAndMinute(jobItem.TriggerHour,
                        jobItem.TriggerMinute),
                    GetDaysOfWeekString(jobItem.DaysOfWeek)
                    ));
                }
            }
        }


    }
}
