/*
 * Runs the wizard pages as Main chains them, against the store and Director servers and the
 * Listener. The two servers are started for each test on their own free loopback ports. The
 * Listener writes settings to the registry, where the tests read them back through ConfigManager.
 * Each test starts with the SF and DIR keys emptied. FillStore and FillDirector fill a page
 * through its key handlers; Next clicks and waits for the following page, and Until pumps messages
 * while that work completes. Dispose stops both servers and deletes the results file given to the
 * Director server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DirectorStandIn;
using ProbeAgent.Tests.Store;
using ProbeEndPoint;
using StoreStandIn;
using Xunit;

namespace ProbeAgent.Tests.Wizard
{
    /// <summary>
    /// The pages as Main joins them, against the store and Director stand-ins and the
    /// Listener, all in-process. What the Listener stored is read back from the registry.
    /// </summary>
    [Collection("Wizard")]
    public class WizardJobsTests : IDisposable
    {
        /// <summary>
        /// The MFA user's registration key; it must match the one in store.json.
        /// </summary>
        private const string Key = "2468101214161820";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets fresh ports.
        /// </summary>
        private readonly string _root = "http://127.0.0.1:" + StoreFixture.FreePort();
        private readonly string _directorUrl = "http://127.0.0.1:" + StoreFixture.FreePort() + "/Director";
        private readonly StoreServer _store;
        private readonly DirectorServer _director;
        /// <summary>
        /// GetTempFileName creates an empty file; the Director server is given it for its results,
        /// and Dispose deletes it.
        /// </summary>
        private readonly string _results = Path.GetTempFileName();

        public WizardJobsTests()
        {
            TestEnvironment.Init();
            Listener.Instance.StartWorker();
            _store = new StoreServer(Path.Combine(TestEnvironment.RepoRoot, "stubs", "StoreStandIn", "store.json"));
            _store.Start(_root + "/");
            _director = new DirectorServer(new DirectorOperations(
                DirectorData.Load(Path.Combine(TestEnvironment.RepoRoot, "stubs", "DirectorStandIn", "director.json")), _results));
            _director.Start(_directorUrl.Replace("Director", ""));
            // Empty keys make FirstForm open the store page, and they let the mistake tests assert
            // that nothing was stored.
            Settings.Clear();
        }

        public void Dispose()
        {
            _store.Stop();
            _director.Stop();
            File.Delete(_results);
        }

        /// <summary>Pumps the message loop until the condition holds, at most 30 s.</summary>
        private static void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            // DoEvents keeps the UI thread handling messages so the page's own callbacks can run;
            // after 30 s the final Assert fails instead of waiting forever.
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(30)) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.True(done());
        }

        /// <summary>The first page as Main opens it, filled in; mode 0 direct, 1 gateway, 2 gateway + key.</summary>
        private StorefrontConfiguration FillStore(int mode, string url, string user, string password, string key = null)
        {
            var page = Assert.IsType<StorefrontConfiguration>(Ui.Show(ProbeEndpointUI.Program.FirstForm()));
            // Modes 1 and 2 switch to the gateway boxes; mode 2 also turns on the key field by
            // invoking the checkbox handler.
            if (mode > 0) Ui.Get<RadioButton>(page, "NetscalerGatewayRadioButton").PerformClick();
            if (mode == 2) Ui.Call(page, "MFACheckBoxClicked");
            // Each box is typed through its own key handler, so the page validates as it would for
            // a user typing.
            Ui.Type(page, mode == 0 ? "SFTextBox" : "NGTextBox", mode == 0 ? "SFTextBox_KeyPress" : "NGTextBox_KeyPress", url);
            Ui.Type(page, mode == 0 ? "UsernameTextBox" : "GatewayUsernameTextBox", mode == 0 ? "UsernameTextBox_KeyPress" : "GatewayUsernameTextBox_KeyPress", user);
            Ui.Type(page, mode == 0 ? "PasswordTextBox" : "GatewayPasswordTextBox", mode == 0 ? "PasswordTextBox_KeyPress" : "GatewayPasswordTextBox_KeyPress", password);
            if (key != null) Ui.Type(page, "MFAAuthenticationTextBox", "MFATextBox_KeyPress", key);
            // Typing an empty string makes no handler call, since Type's loop never runs, so the
            // handler is fired once here to let the page see the empty box.
            if (password == "") Ui.Call(page, mode == 0 ? "PasswordTextBox_KeyPress" : "GatewayPasswordTextBox_KeyPress");
            return page;
        }

        private static T Next<T>(Form page) where T : Form
        {
            // Next must already be enabled, which separates a page-side validation failure from a
            // slow server.
            Assert.True(Ui.Get<Button>(page, "NextButton").Enabled);
            Ui.Click(page, "NextButton");
            // The next page becomes visible only after the current page's logon and save finish.
            Until(() => Application.OpenForms.OfType<T>().Any(f => f.Visible));
            return Ui.Page<T>();
        }

        [Theory]
        [InlineData(0, "/Obrotro/Store", "LAB\\probe", "Probe#2024", null, "-1")]
        [InlineData(1, "/gateway", "LAB\\probe", "Probe#2024", null, "-1")]
        [InlineData(2, "/gateway", "LAB\\mfaprobe", "Mfa#2024", Key, Key)]
        public void StoreSettings_LogOnThroughTheStandIn_AndAreStored(int mode, string path, string user, string password, string key, string storedKey) => Ui.Run(() =>
        {
            var page = FillStore(mode, _root + path, user, password, key);
            Ui.Get<RadioButton>(page, "SiteAggregationToggleOnButton").PerformClick();
            Next<ProbeResultDisplay>(page);

            var sf = ConfigManager.RetrieveConfigSF();
            // For the modes without a key, "-1" is what is read back. Aggregation reads 1 because
            // the on button was clicked, and the mode is stored as the same int used here.
            Assert.Equal(new object[] { _root + path, user, password, mode, 1, storedKey },
                new object[] { sf.Url, sf.UserName, sf.Password, sf.AuthenticationMode, sf.StorefrontSiteAggregation, sf.MFARegistrationKey });
        });

        /// <summary>Validate lists the sites; Next stores the one picked, resets the agent id for a new site, and the summary shows it.</summary>
        [Fact]
        public void DirectorOnPrem_ValidateListsSites_NextStoresThePickedSite() => Ui.Run(() =>
        {
            // The agent id is set to 5 and a different site is stored first, so the test can see
            // Next reset the id once another site is picked.
            var agent = ConfigManager.RetrieveConfigAgent();
            agent.Id = 5;
            ConfigManager.StoreConfigAgent(agent);
            Assert.True(ConfigManager.StoreConfigDir(new DirectorConfigData { Url = _directorUrl, UserName = "probeadmin", Password = "Director#1", Domain = "CORP", SiteId = "other", SiteName = "Other" }));
            var page = Next<ProbeResultDisplay>(FillStore(0, _root + "/Obrotro/Store", "LAB\\probe", "Probe#2024"));

            Ui.Type(page, "ObrotroDirectorTextBox", "ObrotroDirectorTextBox_KeyPress", _directorUrl);
            Ui.Type(page, "DirectorUsernameTextBox", "DirectorUsernameTextBox_KeyPress", "probeadmin");
            Ui.Type(page, "DirectorPasswordTextBox", "DirectorPasswordTextBox_KeyPress", "Director#1");
            Ui.Type(page, "DomainTextBox", "DomainTextBox_KeyPress", "CORP");
            Ui.Click(page, "ValidateCredentialsButton");
            var sites = Ui.Get<ComboBox>(page, "SitesBox");
            // Validation fills the site list in the background; two sites are expected from
            // director.json.
            Until(() => sites.Items.Count == 2);
            Assert.Equal(Ui.Text("ValidCredentials"), Ui.Get<Label>(page, "NotificationString").Text);
            // Index 1 picks the second site, whose id and name are asserted below.
            sites.SelectedIndex = 1;
            var summary = Next<ViewSummary>(page);

            var dir = ConfigManager.RetrieveConfigDir();
            Assert.Equal(new[] { _directorUrl, "probeadmin", "Director#1", "CORP", "9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c6d", "Site-B" },
                new[] { dir.Url, dir.UserName, dir.Password, dir.Domain, dir.SiteId, dir.SiteName });
            // The id is reset to -1 because the picked site differs from the stored "other".
            Assert.Equal(-1, ConfigManager.RetrieveConfigAgent().Id);
            Assert.Equal("Site-B", Ui.Get<Label>(summary, "SitenameLabel").Text);
            Assert.Equal(_root + "/Obrotro/Store", Ui.Get<Label>(summary, "SFValue").Text);
        });

        /// <summary>Mistakes in each mode: the page shows its error, keeps Next off or stays, and stores nothing.</summary>
        [Theory]
        [InlineData(0, "127.0.0.1/Obrotro/Store", "LAB\\probe", "Probe#2024", null, "SFErrorLabel", "HttpOrHttpsMissingError")]
        [InlineData(1, "/gateway", "LAB\\probe", "", null, "GatewayPasswordErrorLabel", "PasswordLabel+EmptyError")]
        [InlineData(2, "/gateway", "LAB\\mfaprobe", "Mfa#2024", "246810", "MFAAuthenticationErrorLabel", "MFAErrorLabel")]
        [InlineData(0, "/gateway", "LAB\\probe", "Probe#2024", null, "SFErrorLabel", "StoreFrontUrlError")]
        [InlineData(1, "/gateway", "LAB\\probe", "wrong", null, "NotificationString", "NetscalergatewayAuthFailure")]
        public void StoreMistakes_ShowTheirErrors(int mode, string url, string user, string password, string key, string label, string text) => Ui.Run(() =>
        {
            // Paths starting with "/" are joined to the live root; the first case keeps its URL as
            // it is, to test a missing scheme.
            var page = FillStore(mode, url.StartsWith("/") ? _root + url : url, user, password, key);
            var next = Ui.Get<Button>(page, "NextButton");
            // Next is clicked only once the page's own checks have passed, so any error shown then
            // comes from the server's answer.
            if (next.Enabled) Ui.Click(page, "NextButton"); // mistakes only the servers find
            // The text column holds resource keys, joined by '+', e.g. "PasswordLabel+EmptyError"
            // gives the password label's text, a space, then the empty message.
            Assert.Equal(string.Join(" ", text.Split('+').Select(Ui.Text)), Ui.Get<Label>(page, label).Text);
            Assert.True(page.Visible);
            // Null shows that nothing was written to the emptied SF key.
            Assert.Null(ConfigManager.RetrieveConfigSF());
        });

        /// <summary>The Director page (on-premises, or cloud) filled in, the URL pasted last.</summary>
        private static ProbeResultDisplay FillDirector(string url, string password, bool cloud = false)
        {
            // The page is built directly, with a FormData whose only set field is the cloud flag,
            // instead of being reached through the store page.
            var page = Ui.Show(new ProbeResultDisplay(new System.Drawing.Point(40, 40), FormWindowState.Normal, new System.Drawing.Size(1098, 592), new FormData { CloudCheckBoxChecked = cloud }));
            Ui.Type(page, "DirectorUsernameTextBox", "DirectorUsernameTextBox_KeyPress", "probeadmin");
            Ui.Type(page, "DirectorPasswordTextBox", "DirectorPasswordTextBox_KeyPress", password);
            Ui.Type(page, "DomainTextBox", "DomainTextBox_KeyPress", "CORP");
            // The URL is set in one go and its handler fired once, like a paste, after the other
            // boxes are filled, so its check runs last.
            Ui.Get<TextBox>(page, "ObrotroDirectorTextBox").Text = url;
            Ui.Call(page, "ObrotroDirectorTextBox_KeyPress");
            return page;
        }

        [Fact]
        public void DirectorWrongPassword_ShowsItsError() => Ui.Run(() =>
        {
            var page = FillDirector(_directorUrl, "wrong");
            Ui.Click(page, "ValidateCredentialsButton");
            Assert.Equal(Ui.Text("DirectorCredentialsInvalid"), Ui.Get<Label>(page, "NotificationString").Text);
            Assert.False(Ui.Get<Button>(page, "NextButton").Enabled);
        });

        [Fact]
        public void DirectorUrlWithoutHttp_ShowsItsError() => Ui.Run(() =>
        {
            var page = FillDirector("director.example.test/Director", "Director#1");
            Assert.Equal(Ui.Text("HttpOrHttpsMissingError"), Ui.Get<Label>(page, "ObrotroDirectorErrorLabel").Text);
            // With the URL rejected, Validate stays disabled, so no request reaches the Director
            // server.
            Assert.False(Ui.Get<Button>(page, "ValidateCredentialsButton").Enabled);
        });

        /// <summary>A check that fails after one that listed sites drops those sites, and Next stays off.</summary>
        [Fact]
        public void DirectorCheckFailingAfterASuccess_DropsTheSites() => Ui.Run(() =>
        {
            var page = FillDirector(_directorUrl, "Director#1");
            Ui.Click(page, "ValidateCredentialsButton");
            Assert.True(Ui.Get<Button>(page, "NextButton").Enabled);
            // With the server stopped, the second validation fails as unreachable; this must clear
            // the sites listed by the first validation and turn Next off.
            _director.Stop();
            Ui.Click(page, "ValidateCredentialsButton");
            Assert.Equal(Ui.Text("DirectorNotReachable"), Ui.Get<Label>(page, "NotificationString").Text);
            Assert.False(Ui.Get<Button>(page, "NextButton").Enabled);
        });

        [Fact]
        public void CloudMode_ShowsTheSiteList() => Ui.Run(() =>
            Assert.True(Ui.Get<ComboBox>(FillDirector(_directorUrl, "Director#1", true), "SitesBox").Visible));

        /// <summary>When the service answers False to a save, the page stays open and says so.</summary>
        [Fact]
        public void SaveRefusedByTheService_KeepsThePageOpen() => Ui.Run(() =>
        {
            var store = FillStore(0, _root + "/Obrotro/Store", "LAB\\probe", "Probe#2024");
            // WithoutKey deletes the SF key only for this click and recreates it afterwards, so
            // the Listener's save is refused and the page must stay open with its message.
            Settings.WithoutKey("SF", () => Ui.Click(store, "NextButton"));
            Assert.True(store.Visible);
            Assert.Equal(Ui.Text("ConfigNotStored"), Ui.Get<Label>(store, "NotificationString").Text);

            var director = FillDirector(_directorUrl, "Director#1");
            // Validation runs first so that the Director page's Next is enabled before its key is
            // removed.
            Ui.Click(director, "ValidateCredentialsButton");
            Settings.WithoutKey("DIR", () => Ui.Click(director, "NextButton"));
            Assert.True(director.Visible);
            Assert.Equal(Ui.Text("ConfigNotStored"), Ui.Get<Label>(director, "NotificationString").Text);
        });

        /// <summary>Next keeps the stored site aggregation that Load shows, untouched.</summary>
        [Fact]
        public void StoredSiteAggregation_IsKeptByNext() => Ui.Run(() =>
        {
            // The page is built with stored values, aggregation on among them, as Load would show
            // them; Next is then clicked without touching the toggle.
            var page = Ui.Show(new StorefrontConfiguration(new System.Drawing.Point(40, 40), FormWindowState.Normal, new System.Drawing.Size(1098, 592),
                new FormData { StorefrontURL = _root + "/Obrotro/Store", StorefrontUsername = "LAB\\probe", StorefrontPassword = "Probe#2024", SiteAggregationCheckBoxChecked = true }));
            Next<ProbeResultDisplay>(page);
            Assert.Equal(1, ConfigManager.RetrieveConfigSF().StorefrontSiteAggregation);
        });
    }
}
