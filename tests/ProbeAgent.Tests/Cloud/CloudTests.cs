using System;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using CloudStandIn;
using DirectorStandIn;
using ProbeAgent.Tests.Wizard;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Cloud
{
    /// <summary>
    /// The cloud stand-in in-process on port 443 of the host names the agent calls (stubs/CloudStandIn/trust.sh
    /// must have mapped them and trusted the certificate), with the data files the command line uses.
    /// </summary>
    public class CloudFixture : IDisposable
    {
        public CloudFixture()
        {
            TestEnvironment.Init();
            Cloud = CloudData.Load(Path.Combine(TestEnvironment.RepoRoot, "stubs", "CloudStandIn", "cloud.json"));
            var agent = ConfigManager.RetrieveConfigAgent();
            Server = new CloudServer(Cloud, new DirectorOperations(DirectorData.Load(Path.Combine(TestEnvironment.RepoRoot, "stubs", "DirectorStandIn", "director.json")), null));
            Server.Start(CloudHosts.Names(agent.region, agent.staging, Cloud).Select(h => "https://" + h + ":443/").ToArray());
        }

        public CloudData Cloud { get; }
        public CloudServer Server { get; }

        /// <summary>
        /// Stopping the server releases the port-443 prefixes once every test in the class has
        /// finished.
        /// </summary>
        public void Dispose() => Server.Stop();
    }

    /// <summary>The wizard's cloud check and save, the service's heartbeat and configuration fetch through LogOnCloud.</summary>
    [Collection("Wizard")]
    public class CloudTests : IClassFixture<CloudFixture>, IDisposable
    {
        /// <summary>
        /// Site id stored directly in the heartbeat test and expected in the saved Director config
        /// after a successful wizard validation.
        /// </summary>
        private const string SiteId = "6f1c2a3e-0b7d-4c55-9a0e-1d2b3c4d5e6f";
        private readonly CloudFixture _fixture;

        public CloudTests(CloudFixture fixture)
        {
            TestEnvironment.Init();
            Listener.Instance.StartWorker();
            _fixture = fixture;
            DirectorService.Instance.Reset(); // no Director URL left from an on-prem test
        }

        /// <summary>Leaves the agent unregistered, as the installer does.</summary>
        public void Dispose()
        {
            var agent = ConfigManager.RetrieveConfigAgent();
            agent.Id = -1;
            ConfigManager.StoreConfigAgent(agent);
            DirectorService.Instance.Reset();
        }

        /// <summary>From the summary of stored on-prem settings: Edit, Cloud, credentials, Validate, Next.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Wizard_validates_the_cloud_credentials_and_saves_them(bool rightSecret)
        {
            // The sample on-prem settings provide the Director URL, user and "site-1" that the
            // failed-validation case expects to remain stored unchanged.
            Settings.Store(Settings.Sample());
            var client = _fixture.Cloud.Clients[0];
            // Baseline token count, so the check below counts only the tokens this validation
            // issued: 1 for the right secret, 0 for the wrong one.
            var tokens = _fixture.Server.TokensIssued;
            Ui.Run(() =>
            {
                Ui.Click(Ui.Show(ProbeEndpointUI.Program.FirstForm()), "ViewPREdit");
                var page = Ui.Page<ProbeResultDisplay>();
                Ui.Get<RadioButton>(page, "CloudCheckBoxToggleOnButton").PerformClick();
                Ui.Get<TextBox>(page, "CloudClientIDTextBox").Text = client.ClientId;
                // The secret box must start empty; the stored settings do not prefill it.
                Assert.Equal("", Ui.Get<TextBox>(page, "CloudSecretKeyTextBox").Text);
                Ui.Get<TextBox>(page, "CloudSecretKeyTextBox").Text = rightSecret ? client.ClientSecret : "not-the-secret";
                Ui.Get<TextBox>(page, "CloudCustomerNameTextBox").Text = _fixture.Cloud.CustomerId;
                Ui.Click(page, "CloudValidateCredentialsButton");

                // The validation result both sets the notification text and gates Next, so a
                // refused secret leaves the wizard on this page with Next disabled.
                Assert.Equal(Ui.Text(rightSecret ? "ValidCredentials" : "CloudAuthFailure"), Ui.Get<Label>(page, "CloudNotificationString").Text);
                Assert.Equal(rightSecret, Ui.Get<Button>(page, "NextButton").Enabled);
                Assert.Equal(rightSecret ? 1 : 0, _fixture.Server.TokensIssued - tokens);
                if (rightSecret)
                {
                    Ui.Click(page, "NextButton");
                    Assert.IsType<ViewSummary>(Ui.Page<Form>());
                }
            });

            var dir = ConfigManager.RetrieveConfigDir();
            Assert.Equal(rightSecret ? "||" + client.ClientId + "|" + client.ClientSecret + "|" + _fixture.Cloud.CustomerId + "|" + SiteId : "https://director.example.test/Director|probe||||site-1",
                string.Join("|", dir.Url, dir.UserName, dir.ClientId, dir.ClientSecret, dir.CustomerId, dir.SiteId));
        }

        [Fact]
        public void Heartbeat_and_configuration_fetch_sign_in_through_the_cloud()
        {
            var client = _fixture.Cloud.Clients[0];
            // A Director config with cloud client credentials and no Url; StoreConfigDir must
            // report success, or the jobs below would run on stale settings.
            Assert.True(ConfigManager.StoreConfigDir(new DirectorConfigData { ClientId = client.ClientId, ClientSecret = client.ClientSecret, CustomerId = _fixture.Cloud.CustomerId, SiteId = SiteId, SiteName = "Site-A" }));
            var agent = ConfigManager.RetrieveConfigAgent();
            agent.Id = -1;
            ConfigManager.StoreConfigAgent(agent);
            Func<int> cloudSessions = () => _fixture.Server.Director.Sessions.Count(s => s.UserName == _fixture.Cloud.CustomerId);
            var sessions = cloudSessions();
            // Clearing the schedule ensures the entries asserted at the end come from this
            // configuration fetch.
            IntraServiceChannel.Instance.ClearJobSchedule();

            HeartBeat.Instance.StartWorker();
            // The heartbeat runs first and registers the endpoint, whose id is then read back from
            // the agent config to find it at the Director.
            Run(HeartBeat.Instance, "HeartBeatTask");
            ConfigurationFetcher.Instance.StartWorker();
            Run(ConfigurationFetcher.Instance, "ConfigurationFetcherTask");

            var endpoint = _fixture.Server.Director.Endpoints.Single(e => e.Id == ConfigManager.RetrieveConfigAgent().Id);
            Assert.Equal(SiteId, endpoint.SiteId);
            Assert.Equal(sessions + 1, cloudSessions()); // one cloud logon serves both
            // The fetch fills the job schedule keyed by hour and minute; these lookups probe the
            // 06:30 and 09:15 slots.
            Assert.Contains(IntraServiceChannel.Instance.RetrieveJobSchedule(6, 30), j => j.AppId == "Controller.Calculator");
            Assert.Contains(IntraServiceChannel.Instance.RetrieveJobSchedule(9, 15), j => j.ProbeType == ProbeType.Desktops);
        }

        /// <summary>
        /// The stand-in's certificate from an authority the machine does not trust, at the Director
        /// or the store: refused, and kept for the wizard to ask about, until the user has accepted
        /// that certificate.
        /// </summary>
        [Theory]
        [InlineData("Director", false)]
        [InlineData("Director", true)]
        [InlineData("SF", false)]
        [InlineData("SF", true)]
        public void Certificate_of_an_untrusted_authority_passes_once_the_user_accepted_it(string server, bool accepted)
        {
            // The Globals accept flag is suffixed "Dir" for Director and "SF" for the store, while
            // the certificate properties use the server name as given, e.g. DirectorCertificate
            // with ProceedWithInvalidCertDir.
            var proceed = server == "SF" ? "SF" : "Dir";
            // Presenting this certificate with RemoteCertificateChainErrors models a certificate
            // whose chain the machine rejects.
            var cert = new X509Certificate2("/usr/local/share/ca-certificates/probeagent-cloud-standin.crt");
            Action<string, object> set = (name, value) => typeof(Globals).GetProperty(name).SetValue(null, value);
            set(server + "Certificate", accepted ? cert : null);
            set("ProceedWithInvalidCert" + proceed, accepted);
            // Storefront's callback is private static, so it needs NonPublic; DirectorService's is
            // public, and the plain GetMethod(name) finds it.
            var validate = server == "SF" ? typeof(Storefront).GetMethod("ValidateRemoteCertificate", BindingFlags.Static | BindingFlags.NonPublic) : typeof(DirectorService).GetMethod("ValidateRemoteCertificate");

            // The target is null because the callbacks are static; sender and chain are null, and
            // only the certificate and the policy errors are supplied.
            var passed = (bool)validate.Invoke(null, new object[] { null, cert, null, SslPolicyErrors.RemoteCertificateChainErrors });
            // The insecure flag is read before the globals are reset below, since that reset
            // clears it for later tests.
            var ask = (bool)typeof(Globals).GetProperty(server + "CertificateInsecure").GetValue(null);
            set("ProceedWithInvalidCert" + proceed, false);
            set(server + "CertificateInsecure", false);
            set(server + "Certificate", null);
            // Both booleans are compared at once: accepted gives {true, false}, refused gives
            // {false, true}; resetting before the assert keeps a failure from leaking globals.
            Assert.Equal(new[] { accepted, !accepted }, new[] { passed, ask });
        }

        /// <summary>
        /// Invokes a worker's non-public instance callback once with a null state argument, as one
        /// timer tick would.
        /// </summary>
        private static void Run(object worker, string task) =>
            worker.GetType().GetMethod(task, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(worker, new object[] { null });
    }
}
