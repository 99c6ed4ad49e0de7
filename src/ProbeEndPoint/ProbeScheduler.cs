/*
 * Runs scheduled probe jobs, with runs aligned to whole minutes. StartWorker reads the interval,
 * marks the worker running and schedules ProbeSchedulerTask at the start of the next minute. Each
 * run waits for the configuration fetcher, fetches the jobs for the current hour and minute from
 * IntraServiceChannel, and runs them with a ProbeExecutor over the shared Storefront. It then
 * schedules itself so that the next run lands on the following minute. A run that ends in a later
 * hour than it started retries after one minute and replays the previous run's slot, counted by
 * _onStageFailedRetry. _scheduleToken holds the latest schedule, for StopWorker to cancel.
 */
using ProbeEndPoint.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace ProbeEndPoint
{
    public class ProbeScheduler
    {
        /// <summary>
        /// One Storefront instance, shared by the ProbeExecutor of every run.
        /// </summary>
        private IStoreFront _storeFront;
        /// <summary>
        /// Counts consecutive runs that crossed an hour boundary. While it is 1 or 2, the next run
        /// also fetches the jobs for _previousRunTime, and any run that stays within its hour
        /// resets it to 0.
        /// </summary>
        private int _onStageFailedRetry;
        /// <summary>
        /// Time the latest jobs were fetched; its hour and minute select the slot that a retry
        /// replays.
        /// </summary>
        private DateTime _previousRunTime;
        private int _scheduleToken = TaskScheduler.UninitializedToken;
        private static readonly object _singletonLock = new object();
        private static volatile ProbeScheduler _instance;
        protected static AgentConfigData _agentConfigData;
        protected static TimeSpan _defaultTimeSpan;

        // default span to wait before retrying a probe task
        private static TimeSpan _defaultRetrySpan = new TimeSpan(0, 0, 1, 0);

        // private constructor
        private ProbeScheduler()
        {
            _storeFront = new Storefront();
        }

        public bool Running { get; protected set; }

        public static ProbeScheduler Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                            _instance = new ProbeScheduler();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Starts worker thread
        /// </summary>
        public void StartWorker()
        {
            if (!Running)
            {
                try
                {
                    _agentConfigData = ConfigManager.RetrieveConfigAgent();
                    // Interval in minutes, as TimeSpan(days, hours, minutes, seconds). A null
                    // config or any error falls back to one minute.
                    _defaultTimeSpan = new System.TimeSpan(0, 0, _agentConfigData.ProbeScheduleInterval, 0);
                }
                catch (Exception e)
                {
                    LogFactory.Instance.Info("Error in setting Probe Scheduler Interval value from registry. Setting to default");
                    LogFactory.Instance.Info(e.Message);
                    _defaultTimeSpan = new System.TimeSpan(0, 0, 1, 0);
                }
                Running = true;

                var now = DateTime.Now;
                // Next whole minute after now: 10:15:42 gives 10:16:00 and 10:59:30 gives
                // 11:00:00. 23:59:10 gives midnight of the next day, since an hour of 24 would
                // make the DateTime constructor throw.
                var firstRun = now.Hour == 23 && now.Minute == 59 ?
                                now.Date.AddDays(1) :
                                now.Minute == 59 ?
                                new DateTime(now.Year, now.Month, now.Day, now.Hour + 1, 0, 0) :
                                new DateTime(now.Year, now.Month, now.Day, now.Hour, (now.Minute + 1) % 60, 0);

                // This overload takes the run time itself rather than a delay.
                _scheduleToken = TaskScheduler.Instance.Schedule(ProbeSchedulerTask, true, firstRun);
                LogFactory.Instance.Info("Starting probe scheduler worker from " + firstRun.ToString());
            }
        }
        /// <summary>
        /// Stops worker thread
        /// </summary>
        public void StopWorker()
        {
            Running = false;
            if (_scheduleToken != TaskScheduler.UninitializedToken)
            {
                TaskScheduler.Instance.Cancel(_scheduleToken);
            }
            LogFactory.Instance.Info("Stopped probe scheduler worker");
        }


        /// <summary>
        /// Periodically fetches the list of jobs to be run at the current time and executes them
        /// </summary>
        /// <param name="state"></param>
        private void ProbeSchedulerTask(object state)
        {
            try
            {
                // Blocks this run for at least one second. While the fetcher is busy it adds up to
                // eight 20-second waits, about 161 seconds in all, before jobs are fetched.
                WaitUntilConfigFetcherCompletion();

                LogFactory.Instance.Info("Running task for probe scheduler");
                // Start time of the run. It picks the job slot and is compared with the end time
                // to detect a run that crossed into the next hour.
                DateTime preDateTime = DateTime.Now;
                
                if (Running)
                {
                    // A null result means no jobs are set for this minute.
                    var jobs = IntraServiceChannel.Instance.RetrieveJobSchedule(preDateTime.Hour, preDateTime.Minute);
                    // After a run that crossed an hour boundary, the jobs for the previous run
                    // time are added again, on up to two retries, as the counter counts 1 and 2.
                    // Either slot may have no jobs (null); a new list leaves the job table as it is.
                    if (_onStageFailedRetry > 0 && _onStageFailedRetry < 3)
                    {
                        jobs = (jobs ?? new List<JobItem>()).Concat(IntraServiceChannel.Instance.RetrieveJobSchedule(_previousRunTime.Hour, _previousRunTime.Minute) ?? new List<JobItem>()).ToList();
                    }
                    // Taken after the retry merge, so a retry run also becomes the slot that a
                    // further retry replays.
                    _previousRunTime = DateTime.Now;
                    if (jobs != null)
                    {
                        LogFactory.Instance.Info("Retrieved probe jobs to run at time: " + DateTime.Now.ToString("HH:mm"));
                        try
                        {
                            // A new executor is created for each run, but the Storefront instance
                            // is kept across runs.
                            var probeExecutor = new ProbeExecutor(_storeFront);
                            // We pass the object to execute 
                            probeExecutor.Execute(jobs);
                        }
                        catch (InvalidUserException)
                        {
                            LogFactory.Instance.Info("Skipping probe scheduler task. Rescheduling.");
                            // Only these two exception types reschedule here, and they return so
                            // that the code below does not schedule a second pending run.
                            _scheduleToken = TaskScheduler.Instance.Schedule(ProbeSchedulerTask, true, _defaultTimeSpan);
                            return;
                        }
                        catch (InvalidConfigException ice)
                        {
                            _scheduleToken = TaskScheduler.Instance.Schedule(ProbeSchedulerTask, true, _defaultTimeSpan);
                            return;
                        }
                        catch (Exception e)
                        {
                            // Any other failure while running the jobs is logged, and the run
                            // falls through to the minute-aligned scheduling below.
                            LogFactory.Instance.Info("ProbeScheduler Exception: " + e.Message);
                        }
                    }
                    else
                    {
                        LogFactory.Instance.Info("No apps/desktops configured to run at time: " + DateTime.Now.ToString("HH:mm"));
                    }
                }

                var duration = _defaultTimeSpan;

                // The run ended in a later hour than it started, for example starting at 10:59:50
                // and ending at 11:00:20. The counter goes up, and the next run comes one minute
                // later with the 10:59 slot added to its jobs. A third consecutive crossing still
                // waits one minute but no longer replays.
                if (DateTime.Now.Hour != preDateTime.Hour)
                {
                    _onStageFailedRetry++;
                    duration = _defaultRetrySpan;
                }
                else if (DateTime.Now.Minute == 0 && DateTime.Now.Second == 0)
                {
                    // A run that stays within its hour ends the retries.
                    _onStageFailedRetry = 0;
                    duration = _defaultTimeSpan;
                }
                else
                {
                    _onStageFailedRetry = 0;
                    // Waits until the next minute starts: ending at 10:15:07 gives 53 seconds, and
                    // ending at second 0 of any minute other than 0 gives a full 60.
                    duration = new TimeSpan(0, 0, 0, (60 - DateTime.Now.Second));
                }

                _scheduleToken = TaskScheduler.Instance.Schedule(ProbeSchedulerTask, true, duration);

                LogFactory.Instance.Info("Probe scheduler will be called in " + duration.ToString());
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Task for probe scheduler failed with exception: " + ex.ToString());
                // After an unexpected failure, the next run comes one minute later without minute
                // alignment, and the retry counter is left as it was.
                _scheduleToken = TaskScheduler.Instance.Schedule(ProbeSchedulerTask, true, _defaultRetrySpan);
                LogFactory.Instance.Err("Re-scheduled with default retry span.");
            }
        }

        private static void WaitUntilConfigFetcherCompletion()
        {
            System.Threading.Thread.Sleep(1000); //Wait for 1 sec before checking the status
            if (ConfigurationFetcher.Instance.CurrentlyRunning == true)
            {
                LogFactory.Instance.Info("Config Fetcher is running");
                // Bounds the wait to eight checks; after that the jobs run even if the fetcher is
                // still busy.
                int retryCountForConfigFetcher = 8;

                while (ConfigurationFetcher.Instance.CurrentlyRunning == true)
                {
                    LogFactory.Instance.Info("Waiting for the config fetcher to finish");
                    System.Threading.Thread.Sleep(20000); //Wait for 20 sec before checking the status again

                    retryCountForConfigFetcher--;

                    if (ConfigurationFetcher.Instance.CurrentlyRunning == false || retryCountForConfigFetcher == 0)
                    {
                        break;
                    }
                }

            }
        }
    }
}
