using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using DirectorStandIn;
using Newtonsoft.Json.Linq;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Director
{
    /// <summary>
    /// The scheduled jobs that talk to Director (heartbeat, configuration fetch, publish) against
    /// the Director stand-in on a free loopback port. A worker's task runs as its timer would run
    /// it, after StartWorker.
    /// </summary>
    public class DirectorJobsTests : IDisposable
    {
        private const string SiteId = "6f1c2a3e-0b7d-4c55-9a0e-1d2b3c4d5e6f";
        private readonly int _port;
        private DirectorServer _director;

        public DirectorJobsTests()
        {
            TestEnvironment.Init();
            _port = ProbeAgent.Tests.Store.StoreFixture.FreePort();
            var agent = ConfigManager.RetrieveConfigAgent();
            agent.Id = -1;
            ConfigManager.StoreConfigAgent(agent);
            // "Director#1" is the password StartDirector gives its only user, so the default
            // config logs on successfully.
            StoreDir("Director#1");
        }

        public void Dispose()
        {
            // The null check is needed because the site-list test never starts a Director.
            _director?.Stop();
        }

        [Fact]
        public void Heartbeat_registers_the_endpoint_and_keeps_its_id()
        {
            StartDirector(new JArray(), false);
            HeartBeat.Instance.StartWorker();

            // The second tick must reuse the id stored by the first instead of registering again;
            // a single endpoint with two heartbeats shows both reached it.
            Run(HeartBeat.Instance, "HeartBeatTask");
            var id = ConfigManager.RetrieveConfigAgent().Id;
            Run(HeartBeat.Instance, "HeartBeatTask");

            var endpoint = Assert.Single(_director.Director.Endpoints);
            Assert.Equal(endpoint.Id, id);
            Assert.Equal(id, ConfigManager.RetrieveConfigAgent().Id);
            Assert.Equal(2, endpoint.Heartbeats);
            Assert.Equal(SiteId, endpoint.SiteId);
        }

        /// <summary>
        /// A restarted Director knows no session: it answers 401, and the job logs on again and
        /// retries, which only the right password lets through.
        /// </summary>
        [Theory]
        [InlineData("Director#1", true)]
        [InlineData("wrong", false)]
        public void Director_without_the_session_answers_401_then_takes_the_new_logon(string password, bool accepted)
        {
            StartDirector(new JArray(), false);
            HeartBeat.Instance.StartWorker();
            Run(HeartBeat.Instance, "HeartBeatTask");
            var id = ConfigManager.RetrieveConfigAgent().Id;
            _director.Stop();
            StoreDir(password);
            StartDirector(new JArray(), false);

            Run(HeartBeat.Instance, "HeartBeatTask");

            Assert.True(_director.Director.Unauthorized >= 1);
            Assert.Equal(accepted ? 1 : 0, _director.Director.Sessions.Count);
            Assert.Equal(accepted ? new[] { id } : new int[0], _director.Director.Endpoints.Select(e => e.Id).ToArray());
        }

        /// <summary>
        /// A job that finds no session logs on before its first call, which Director then takes
        /// without a 401.
        /// </summary>
        [Theory]
        [InlineData(typeof(HeartBeat), "HeartBeatTask")]
        [InlineData(typeof(ConfigurationFetcher), "ConfigurationFetcherTask")]
        public void Job_without_a_session_logs_on_first(Type type, string task)
        {
            StartDirector(new JArray(), false);
            // Reset drops any session, so the job must log on before its first call.
            DirectorService.Instance.Reset();
            var worker = type.GetProperty("Instance").GetValue(null);
            type.GetMethod("StartWorker").Invoke(worker, null);

            Run(worker, task);

            // Zero 401s shows the logon came before the first call rather than after a refusal.
            Assert.Equal(0, _director.Director.Unauthorized);
            Assert.Single(_director.Director.Sessions);
        }

        /// <summary>
        /// A Director URL that answers an error other than the logon page (here the store's 404)
        /// fails the site list instead of listing none.
        /// </summary>
        [Fact]
        public void Site_list_from_a_server_that_is_no_Director_fails()
        {
            // The Director URL points at the store fixture, which is disposed after the call; a
            // WebException is expected rather than an empty site list.
            using (var store = new ProbeAgent.Tests.Store.StoreFixture())
                Assert.Throws<WebException>(() => new DirectorService { DirectorUri = store.StoreUrl }.GetFeatureEnabledSites());
        }

        /// <summary>
        /// A connected session that names no user (its launch file has none) is logged off
        /// before the launch fails. The check first waits its 120 s.
        /// </summary>
        [Fact]
        public void Launch_whose_session_names_no_user_logs_the_session_off()
        {
            StartDirector(new JArray(), false);
            ConfigManager.StoreConfigSF(new ConfigData { UserName = "LAB\\probe" });
            var file = Path.GetTempFileName();
            // The INI-style launch file gives Notepad a server address and no user entry.
            File.WriteAllLines(file, new[] { "[ApplicationServers]", "Notepad=", "[Notepad]", "Address=VDA01:1494" });
            var ica = new Ica(1, 1, ProbeType.Applications);

            Assert.Equal(StatusCode.AppLaunchFailed, ica.LaunchApp(file));
            Assert.False(ica.IcaInstance.Connected);
        }

        /// <summary>
        /// One app and one desktop on the same schedule; slots are "A" or "D" plus HH:mm.
        /// </summary>
        [Theory]
        [InlineData(60, 8, 0, 10, 0, true, false, "A08:00 A09:00 A10:00")]
        [InlineData(30, 9, 15, 10, 15, true, true, "A09:15 A09:45 A10:15 D09:15 D09:45 D10:15")]
        [InlineData(null, 6, 30, null, null, true, true, "A06:30 D06:30")]
        [InlineData(45, 6, 30, 9, 0, true, true, "A06:30 D06:30")]
        [InlineData(15, 7, 0, 7, 30, false, true, "")]
        [InlineData(60, 21, 0, null, null, true, true, "A21:00 A22:00 A23:00 D21:00 D22:00 D23:00")]
        public void Configuration_fetch_fills_the_job_table(int? repetition, int hour, int minute, int? endHour, int? endMinute, bool today, bool desktopProbing, string slots)
        {
            // DayOfWeek numbers Sunday as 0; adding 6 modulo 7 makes Monday 0 and Sunday 6, e.g.
            // Wednesday 3 gives 9 % 7 = 2.
            var todayIndex = ((int)DateTime.Now.DayOfWeek + 6) % 7;
            // Seven digits with '1' only on today, or on every day but today, parsed as an int so
            // leading zeros drop. On a Monday, today=true gives "1000000" = 1000000 and
            // today=false gives "0111111" = 111111.
            var days = int.Parse(new string(Enumerable.Range(0, 7).Select(d => (d == todayIndex) == today ? '1' : '0').ToArray()));
            // App and desktop share every schedule field; null end times or interval are sent as
            // JSON nulls.
            Func<string, string, JObject> probe = (idKey, id) => new JObject
            {
                [idKey] = id, ["ConfigId"] = 7, ["ScheduledHour"] = hour, ["ScheduledMinute"] = minute,
                ["ScheduledEndHour"] = endHour, ["ScheduledEndMinute"] = endMinute, ["RepetitionInterval"] = repetition, ["DaysOfWeek"] = days
            };
            var app = probe("ApplicationId", "Controller.Notepad");
            app["BrowserName"] = "Notepad";
            app["PublishedName"] = "Notepad";
            var desktop = probe("DesktopBrokerId", "Controller.Win10");
            desktop["DesktopName"] = "Win10";
            // The app goes into the site's Apps and the desktop into Desktops; the rows expect no
            // "D" slots when desktop probing is off, and nothing at all when today is excluded.
            StartDirector(new JArray(app), desktopProbing, new JArray(desktop));
            ConfigurationFetcher.Instance.StartWorker();

            Run(ConfigurationFetcher.Instance, "ConfigurationFetcherTask");

            var table = new List<string>();
            // Scans all 1440 minutes; RetrieveJobSchedule may return null for an empty minute,
            // which counts as no jobs.
            for (var h = 0; h < 24; h++)
                for (var m = 0; m < 60; m++)
                    foreach (var job in IntraServiceChannel.Instance.RetrieveJobSchedule(h, m) ?? new List<JobItem>())
                    {
                        Assert.Equal(job.ProbeType == ProbeType.Applications ? "Controller.Notepad" : "Controller.Win10", job.AppId);
                        Assert.Equal(SiteId, job.SiteId);
                        // Labels are zero-padded HH:mm, so the ordinal sort below lists all "A"
                        // slots before "D" slots, each in time order.
                        table.Add((job.ProbeType == ProbeType.Applications ? "A" : "D") + h.ToString("00") + ":" + m.ToString("00"));
                    }
            Assert.Equal(slots, string.Join(" ", table.OrderBy(s => s, StringComparer.Ordinal)));
        }

        [Fact]
        public void Publish_sends_a_queued_result_with_its_stages()
        {
            StartDirector(new JArray(), false);
            // A failed application result with two stages is queued for the publish worker to pick
            // up.
            IntraServiceChannel.Instance.InsertResults(new ResultItem
            {
                RuleId = 101, AppId = "Controller.Notepad", EndPointId = 3, SiteId = SiteId, StoreFrontUser = "probeuser",
                AppLaunchTime = DateTime.Now, RunResult = false, ProbeType = ProbeType.Applications,
                StageResults = new List<ProbeStageResults>
                {
                    new ProbeStageResults((int)ProbeStageName.StorefrontReachable, true, "reached", 120),
                    new ProbeStageResults((int)ProbeStageName.StorefrontAuthentication, false, "logon refused", 80)
                }
            });

            PublishResults.Instance.StartWorker();
            // Polls up to 100 times at 100 ms, about 10 s, for the background publish, then stops
            // the worker so it does not outlive the test.
            for (var i = 0; i < 100 && _director.Director.Results.Count == 0; i++)
                Thread.Sleep(100);
            PublishResults.Instance.StopWorker();

            // Each posted body holds probeResult and siteId. The flattened fields show RuleId sent
            // as ConfigId, RunResult as FinalResult and stage numbers as their ProbeStageName
            // names.
            var result = (JObject)Assert.Single(_director.Director.Results)["probeResult"];
            Assert.Equal(SiteId, (string)Assert.Single(_director.Director.Results)["siteId"]);
            Assert.Equal("Controller.Notepad|101|3|False", string.Join("|", result["ApplicationId"], result["ConfigId"], result["EndPointId"], result["FinalResult"]));
            Assert.Equal("StorefrontReachable True 120 reached|StorefrontAuthentication False 80 logon refused",
                string.Join("|", result["StageResults"].Select(s => string.Join(" ", s["StageName"], s["Result"], s["TimeTaken"], s["StageLog"]))));
        }

        private void StoreDir(string password)
        {
            ConfigManager.StoreConfigDir(new DirectorConfigData
            {
                Url = "http://127.0.0.1:" + _port + "/Director", UserName = "probeadmin", Password = password,
                Domain = "CORP", SiteId = SiteId, SiteName = "Site-A"
            });
        }

        private void StartDirector(JArray apps, bool desktopProbing, JArray desktops = null)
        {
            var data = new DirectorData();
            data.Users.Add(new DirectorUser { UserName = "probeadmin", Password = "Director#1", Domain = "CORP" });
            // One site with the given apps and desktops, and an empty desktop array when none are
            // passed.
            data.Sites.Add(new DirectorSite { Id = SiteId, Name = "Site-A", DesktopProbing = desktopProbing, Apps = apps, Desktops = desktops ?? new JArray() });
            // Fresh DirectorOperations on each start, so sessions, endpoints, 401 count and
            // results begin empty.
            _director = new DirectorServer(new DirectorOperations(data, null));
            _director.Start("http://127.0.0.1:" + _port + "/");
        }

        /// <summary>
        /// Runs a worker's timer callback once, as TaskScheduler would.
        /// </summary>
        private static void Run(object worker, string task)
        {
            // The null argument stands in for the timer's state object.
            worker.GetType().GetMethod(task, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(worker, new object[] { null });
        }
    }
}
