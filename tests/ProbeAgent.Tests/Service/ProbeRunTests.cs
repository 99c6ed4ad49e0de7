/*
 * Runs the agent's scheduling parts inside the test process. One test feeds two application jobs
 * straight to ProbeExecutor and reads each job's stage results from the intra-service result
 * queue. Others drive ProbeScheduler's timer callback through reflection to check the retry of a
 * previous slot and that a run leaves a single pending timer. The worker tests count the entries
 * in TaskScheduler's static timer map whose callback targets the worker, and the last two check
 * timer cancellation and key wrap-around. The helpers read and write private scheduler fields by
 * name, so renaming those fields breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using ProbeAgent.Tests.Store;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Service
{
    /// <summary>
    /// A scheduled probe run as ProbeScheduler hands the due jobs to ProbeExecutor, against the
    /// store stand-in; off Windows Ica launches through the session client stand-in.
    /// </summary>
    public class ProbeRunTests : IClassFixture<StoreFixture>
    {
        private readonly StoreFixture _store;

        public ProbeRunTests(StoreFixture store)
        {
            _store = store;
            // xUnit creates a new instance for every test, so Init runs before each test, while
            // the store fixture is shared by the whole class.
            TestEnvironment.Init();
        }

        [Fact]
        public void Probe_run_queues_each_jobs_stage_results()
        {
            ConfigManager.StoreConfigSF(new ConfigData { Url = _store.StoreUrl, UserName = "LAB\\probe", Password = "Probe#2024", AuthenticationMode = 0 });
            var agent = ConfigManager.RetrieveConfigAgent();
            int connectWait = agent.SFTimeOut;
            // The connect timeout is cut to 1 for this run and restored in the finally block, even
            // if Execute throws.
            agent.SFTimeOut = 1;
            ConfigManager.StoreConfigAgent(agent);
            // Results left by earlier tests are drained, so the two reads below see only this
            // run's results, in job order.
            while (IntraServiceChannel.Instance.RetrieveResults() != null)
            {
            }

            var jobs = new List<JobItem>
            {
                new JobItem { AppId = "Controller.Paint", AppBrowserName = "Paint", AppPublishedName = "Paint", RuleId = 1, ProbeType = ProbeType.Applications },
                new JobItem { AppId = "Controller.Wordpad", AppBrowserName = "Wordpad", AppPublishedName = "Wordpad", RuleId = 2, ProbeType = ProbeType.Applications }
            };

            try
            {
                new ProbeExecutor(new Storefront()).Execute(jobs);
            }
            finally
            {
                agent.SFTimeOut = connectWait;
                ConfigManager.StoreConfigAgent(agent);
            }

            Func<ResultItem, string> stages = r => string.Join(" ", r.StageResults.Select(s => s.StageId + ":" + s.StageResult));
            var notPublished = IntraServiceChannel.Instance.RetrieveResults();
            Assert.Equal(1, notPublished.RuleId);
            // Each stage is joined as 'id:result'. The first job's results end at a failed stage
            // 3, and no later stage is recorded.
            Assert.Equal("1:True 2:True 3:False", stages(notPublished));
            var launched = IntraServiceChannel.Instance.RetrieveResults();
            Assert.Equal(2, launched.RuleId);
            Assert.Equal("1:True 2:True 3:True 4:False", stages(launched)); // Wordpad's launch file names no address
            // With a stage failed, the run as a whole reports false, and the result still records
            // the configured user name.
            Assert.False(launched.RunResult);
            Assert.Equal("LAB\\probe", launched.StoreFrontUser);
        }

        /// <summary>
        /// After a run that crossed the hour the previous slot's jobs run, even with none due now,
        /// and a run within the hour ends the retries.
        /// </summary>
        [Fact]
        public void Retry_runs_the_previous_slot_once()
        {
            ConfigManager.StoreConfigSF(new ConfigData { Url = _store.StoreUrl, UserName = "LAB\\probe", Password = "Probe#2024", AuthenticationMode = 0 });
            while (IntraServiceChannel.Instance.RetrieveResults() != null)
            {
            }
            // The job is placed at the clock time 30 minutes ago, so it is not due now and only a
            // retry of the previous slot can run it.
            var previous = DateTime.Now.AddMinutes(-30);
            IntraServiceChannel.Instance.ClearJobSchedule();
            IntraServiceChannel.Instance.InsertJobSchedule(previous.Hour, previous.Minute, new JobItem { AppId = "Controller.Paint", AppBrowserName = "Paint", AppPublishedName = "Paint", RuleId = 5, ProbeType = ProbeType.Applications });
            // A retry count of 1 and a previous run time 30 minutes back are written into private
            // fields for the callback to pick up.
            Set("_onStageFailedRetry", 1);
            Set("_previousRunTime", previous);

            RunScheduler();
            ProbeScheduler.Instance.StopWorker();

            Assert.Equal(5, IntraServiceChannel.Instance.RetrieveResults()?.RuleId);
            // The retry counter is back at 0 after the run, so the previous slot is tried only
            // once.
            Assert.Equal(0, Field("_onStageFailedRetry").GetValue(ProbeScheduler.Instance));
        }

        [Fact]
        public void Run_refused_for_its_user_leaves_one_pending_run()
        {
            ConfigManager.StoreConfigSF(new ConfigData { Url = _store.StoreUrl, UserName = "probe", Password = "Probe#2024", AuthenticationMode = 0 });
            IntraServiceChannel.Instance.ClearJobSchedule();
            // One job falls in this minute and another in the next, so after the callback exactly
            // one new scheduler timer is expected.
            for (var m = 0; m < 2; m++)
                IntraServiceChannel.Instance.InsertJobSchedule(DateTime.Now.AddMinutes(m).Hour, DateTime.Now.AddMinutes(m).Minute, new JobItem { AppId = "Controller.Paint", AppBrowserName = "Paint", AppPublishedName = "Paint", ProbeType = ProbeType.Applications });
            // Keys that exist before the run are excluded, so only timers created by this run are
            // counted.
            var before = Timers().Keys.ToList();

            RunScheduler();

            // Callback.Target picks out the timers owned by the scheduler singleton among all the
            // TaskScheduler timers.
            Assert.Equal(1, Timers().Count(t => t.Value.Callback.Target == ProbeScheduler.Instance && !before.Contains(t.Key)));
            ProbeScheduler.Instance.StopWorker();
        }

        /// <summary>
        /// A stopped worker leaves no pending run, and a restarted one has a single one.
        /// </summary>
        [Theory]
        [InlineData(typeof(HeartBeat))]
        [InlineData(typeof(ConfigurationFetcher))]
        [InlineData(typeof(ProbeScheduler))]
        [InlineData(typeof(PublishResults))]
        public void Stopped_worker_leaves_no_pending_run(Type type)
        {
            var worker = type.GetProperty("Instance").GetValue(null);
            // Each worker is reached through its static Instance and its public StartWorker and
            // StopWorker methods by reflection, so one test covers all four types.
            Action<string> call = name => type.GetMethod(name).Invoke(worker, null);
            call("StopWorker");
            // The snapshot is taken after stopping, so timers left from earlier tests are ignored.
            var before = Timers().Keys.ToList();
            Func<int> pending = () => Timers().Count(t => t.Value.Callback.Target == worker && !before.Contains(t.Key));

            // Start, stop and start again must leave exactly one new pending timer, and the final
            // stop must remove it.
            call("StartWorker");
            call("StopWorker");
            call("StartWorker");
            Assert.Equal(1, pending());
            call("StopWorker");
            Assert.Equal(0, pending());
        }

        [Fact]
        public void Cancelling_a_static_callback_stops_its_timer()
        {
            // CountFired is static, so the timer's callback has no target object; cancelling must
            // still find the timer and stop it within its 300 ms delay.
            var token = TaskScheduler.Instance.Schedule(CountFired, null, TimeSpan.FromMilliseconds(300));

            Assert.True(TaskScheduler.Instance.Cancel(token));
            // Sleeping for twice the delay gives the timer time to fire had the cancel not stopped
            // it.
            Thread.Sleep(600);
            // _fired is static and shared with the key test, whose timers are an hour away, so 0
            // means this timer never fired.
            Assert.Equal(0, _fired);
        }

        [Fact]
        public void Keys_start_again_from_zero_after_the_last_one()
        {
            // Setting the private key counter to int.MaxValue forces the next keys to wrap around.
            typeof(TaskScheduler).GetField("_Mapkey", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TaskScheduler.Instance, int.MaxValue);

            var tokens = new int[2];
            // Scheduling runs on a background thread joined with a 5 second limit, so a key search
            // that never ends fails the test instead of hanging it.
            var scheduling = new Thread(() => tokens = new[] { TaskScheduler.Instance.Schedule(CountFired, null, TimeSpan.FromHours(1)), TaskScheduler.Instance.Schedule(CountFired, null, TimeSpan.FromHours(1)) }) { IsBackground = true };
            scheduling.Start();

            Assert.True(scheduling.Join(5000));
            // After the wrap the two keys must differ and both must still be cancellable, and
            // cancelling also removes the hour-long timers.
            Assert.NotEqual(tokens[0], tokens[1]);
            Assert.True(TaskScheduler.Instance.Cancel(tokens[0]) && TaskScheduler.Instance.Cancel(tokens[1]));
        }

        private static void Set(string field, object value)
        {
            Field(field).SetValue(ProbeScheduler.Instance, value);
        }

        private static FieldInfo Field(string name)
        {
            // Fields are looked up as private instance members by name. A misspelled or renamed
            // field yields null, and the caller then throws NullReferenceException.
            return typeof(ProbeScheduler).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Runs the scheduler's timer callback once, as TaskScheduler would, with the interval
        /// StartWorker reads and no other run pending.
        /// </summary>
        private static void RunScheduler()
        {
            // StartWorker reads the interval, and the immediate StopWorker cancels the timer it
            // armed. Running is then set to true directly, since StopWorker has left the worker
            // stopped.
            ProbeScheduler.Instance.StartWorker();
            ProbeScheduler.Instance.StopWorker();
            typeof(ProbeScheduler).GetProperty("Running").SetValue(ProbeScheduler.Instance, true);
            // The private callback takes one state argument, passed as null here, as it would be
            // for a timer scheduled without state.
            typeof(ProbeScheduler).GetMethod("ProbeSchedulerTask", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ProbeScheduler.Instance, new object[] { null });
        }

        private static int _fired;

        private static void CountFired(object state)
        {
            _fired++;
        }

        private static Dictionary<int, AgentTimer> Timers()
        {
            // The map is static, made by the first Instance.
            var map = (Dictionary<int, AgentTimer>)typeof(TaskScheduler).GetProperty("TimerMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(TaskScheduler.Instance);
            // The map is copied while its lock is held, so callers enumerate a snapshot rather
            // than the live map.
            lock (map)
            {
                return new Dictionary<int, AgentTimer>(map);
            }
        }
    }
}
