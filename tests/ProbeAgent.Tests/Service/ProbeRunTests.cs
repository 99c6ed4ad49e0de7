using System;
using System.Collections.Generic;
using System.Linq;
using ProbeAgent.Tests.Store;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Service
{
    /// <summary>
    /// A scheduled probe run as ProbeScheduler hands the due jobs to ProbeExecutor, against the
    /// store stand-in. COM can't be activated under Mono, so the launch stage ends the run; the
    /// stages before it are still queued for publishing.
    /// </summary>
    public class ProbeRunTests : IClassFixture<StoreFixture>
    {
        private readonly StoreFixture _store;

        public ProbeRunTests(StoreFixture store)
        {
            _store = store;
            TestEnvironment.Init();
        }

        [Fact]
        public void Probe_run_queues_each_jobs_stage_results()
        {
            ConfigManager.StoreConfigSF(new ConfigData { Url = _store.StoreUrl, UserName = "LAB\\probe", Password = "Probe#2024", AuthenticationMode = 0 });
            while (IntraServiceChannel.Instance.RetrieveResults() != null)
            {
            }

            var jobs = new List<JobItem>
            {
                new JobItem { AppId = "Controller.Paint", AppBrowserName = "Paint", AppPublishedName = "Paint", RuleId = 1, ProbeType = ProbeType.Applications },
                new JobItem { AppId = "Controller.Notepad", AppBrowserName = "Notepad", AppPublishedName = "Notepad", RuleId = 2, ProbeType = ProbeType.Applications }
            };

            Assert.Throws<PlatformNotSupportedException>(() => new ProbeExecutor(new Storefront()).Execute(jobs));

            Func<ResultItem, string> stages = r => string.Join(" ", r.StageResults.Select(s => s.StageId + ":" + s.StageResult));
            var notPublished = IntraServiceChannel.Instance.RetrieveResults();
            Assert.Equal(1, notPublished.RuleId);
            Assert.Equal("1:True 2:True 3:False", stages(notPublished));
            var launched = IntraServiceChannel.Instance.RetrieveResults();
            Assert.Equal(2, launched.RuleId);
            Assert.Equal("1:True 2:True 3:True", stages(launched));
            Assert.False(launched.RunResult);
            Assert.Equal("LAB\\probe", launched.StoreFrontUser);
        }
    }
}
