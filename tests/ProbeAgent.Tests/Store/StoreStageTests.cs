/*
 * Drives the probe's store stages (reachability, logon, enumeration, launch, logoff) and the
 * wizard's logon check against the shared store server. The private Logon and Enumerate helpers
 * chain the stages, so each test starts from its own reachability check and logon. Url picks the
 * gateway or store path from the auth mode. The AuthCredential from reachability passes to logon,
 * and the result passes on to enumeration, launch and logoff. The users, passwords and key below
 * must match the entries in store.json.
 */
using System.IO;
using System.Threading.Tasks;
using Common;
using ProbeEndPoint;
using ProbeEndPoint.Exceptions;
using ProbeEndPoint.Models;
using ProbeEndPoint.Steps;
using ProbeEndPoint.Steps.Auth;
using ProbeEndPoint.Steps.Enumeration;
using ProbeEndPoint.Steps.Launch;
using Xunit;

namespace ProbeAgent.Tests.Store
{
    /// <summary>
    /// The probe's store stages, joined as ProbeExecutor joins them, and the wizard's logon check,
    /// against the store stand-in (users and resources of stubs/StoreStandIn/store.json).
    /// </summary>
    public class StoreStageTests : IClassFixture<StoreFixture>
    {
        /// <summary>
        /// The domain passed to every logon, both the stage's and the wizard's.
        /// </summary>
        private const string Domain = "LAB";
        private const string User = "probe", Password = "Probe#2024";
        /// <summary>
        /// The MFA user logs on only in GatewayMFA mode with this registration key; the same key is
        /// later paired with the plain user to show that a mismatch fails.
        /// </summary>
        private const string MfaUser = "mfaprobe", MfaPassword = "Mfa#2024", MfaKey = "2468101214161820";

        private readonly StoreFixture _store;

        public StoreStageTests(StoreFixture store)
        {
            TestEnvironment.Init();
            _store = store;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Reachability_TellsStoreFromGateway(bool gateway)
        {
            // Reachability alone must tell the two paths apart: the gateway path sets IsNsgPresent
            // and not IsDSAuthPresent, and the store path does the reverse.
            AuthCredential creds = new SiteReachability().Handle(gateway ? _store.GatewayUrl : _store.StoreUrl);

            Assert.Equal(gateway, creds.IsNsgPresent);
            Assert.Equal(!gateway, creds.IsDSAuthPresent);
        }

        [Theory]
        [InlineData("closed port")]
        [InlineData("/Obrotro/NoStore")]
        public void Reachability_FailsForNoStore(string where)
        {
            // "closed port" uses a port released right after it was found, so nothing listens
            // there; the other case asks the live root for a path the server does not serve.
            string url = where == "closed port" ? "http://127.0.0.1:" + StoreFixture.FreePort() + "/Obrotro/Store" : _store.Root + where;

            Assert.Throws<SiteReachabilityException>(() => new SiteReachability().Handle(url));
        }

        [Theory]
        [InlineData(AuthMode.StoreFront, User, Password, null)]
        [InlineData(AuthMode.Gateway, User, Password, null)]
        [InlineData(AuthMode.GatewayMFA, MfaUser, MfaPassword, MfaKey)]
        [InlineData(AuthMode.DSAuth, User, Password, null)]
        public void Logon_EachModeGivesAStoreSession(AuthMode mode, string user, string password, string key)
        {
            // A session is proved by enumerating Notepad through it with aggregation 0, whatever
            // the mode.
            AuthCredential creds = Logon(mode, user, password, key);

            Assert.Equal("Site1.Notepad", Enumerate(mode, creds, ProbeType.Applications, "Notepad", "Notepad", 0).ID);
        }

        [Theory]
        [InlineData(AuthMode.StoreFront)]
        [InlineData(AuthMode.Gateway)]
        [InlineData(AuthMode.GatewayMFA)]
        [InlineData(AuthMode.DSAuth)]
        public void Logon_WrongPasswordFails(AuthMode mode)
        {
            // The key is passed in every mode, so the failure comes from the password alone;
            // GatewayMFA gets the MFA user so that its key is right.
            Assert.Throws<AuthException>(() => Logon(mode, mode == AuthMode.GatewayMFA ? MfaUser : User, "wrong", MfaKey));
        }

        [Theory]
        [InlineData(MfaUser, MfaPassword, "000000")]
        [InlineData(User, Password, MfaKey)]
        public void Logon_WrongRegistrationKeyFails(string user, string password, string key)
        {
            // The cases are a wrong key for the MFA user, and the right key for a user that has no
            // key; both must throw AuthException.
            Assert.Throws<AuthException>(() => Logon(AuthMode.GatewayMFA, user, password, key));
        }

        /// <summary>
        /// Aggregation changes the id that comes back: with 1, Word resolves to a Site2 id with a
        /// folder path, while Win10 gives the same id either way.
        /// </summary>
        [Theory]
        [InlineData(ProbeType.Applications, "Notepad", 0, "Site1.Notepad")]
        [InlineData(ProbeType.Applications, "Word", 1, "Site2.Office\\Word")]
        [InlineData(ProbeType.Desktops, "Win10", 0, "Site1.Win10")]
        [InlineData(ProbeType.Desktops, "Win10", 1, "Site1.Win10")]
        public void Enumeration_FindsTheResource(ProbeType type, string name, int aggregation, string id)
        {
            AuthCredential creds = Logon(AuthMode.StoreFront, User, Password);

            Assert.Equal(id, Enumerate(AuthMode.StoreFront, creds, type, name, name, aggregation).ID);
        }

        [Theory]
        [InlineData(ProbeType.Applications, "Paint", 0)]
        [InlineData(ProbeType.Applications, "Word", 0)]
        [InlineData(ProbeType.Desktops, "Win7", 1)]
        public void Enumeration_FailsForAResourceNotPublished(ProbeType type, string name, int aggregation)
        {
            AuthCredential creds = Logon(AuthMode.StoreFront, User, Password);

            // Word is not found at aggregation 0, though it is found at 1, and Win7 is not found
            // even with aggregation on.
            Assert.Throws<ResourcesEnumerationException>(() => Enumerate(AuthMode.StoreFront, creds, type, name, name, aggregation));
        }

        [Theory]
        [InlineData(AuthMode.StoreFront)]
        [InlineData(AuthMode.Gateway)]
        [InlineData(AuthMode.DSAuth)]
        public void Launch_WritesTheResourcesLaunchFile(AuthMode mode)
        {
            AuthCredential creds = Logon(mode, User, Password);
            ApplicationInfo app = Enumerate(mode, creds, ProbeType.Applications, "Notepad", "Notepad", 0);
            // FakeIca records the path it is given instead of starting a client, so the test can
            // read the file ResourceLaunch wrote.
            var ica = new FakeIca();

            string file = new ResourceLaunch(ica, new Storefront(), new IcaFileWriter()).Handle(new ResourceLaunchInput(Url(mode), creds, app, ProbeType.Applications));

            Assert.Equal(file, ica.LaunchedFile);
            string content = File.ReadAllText(file);
            // The file is deleted before the assertion, so a failing Contains does not leave it
            // behind.
            File.Delete(file);
            // The check is on the exact CRLF layout of the server list and the address section
            // that the writer built from the server's launch data.
            Assert.Contains("[ApplicationServers]\r\nNotepad=\r\n[Notepad]\r\nAddress=VDA01:1494", content);
        }

        [Theory]
        [InlineData(AuthMode.StoreFront)]
        [InlineData(AuthMode.Gateway)]
        [InlineData(AuthMode.DSAuth)]
        public async Task Logoff_EndsTheSession(AuthMode mode)
        {
            AuthCredential creds = Logon(mode, User, Password);

            await Storefront.LogOffFromStoreFront(Url(mode), creds);

            // The same credentials must no longer enumerate after logoff; this is how the test
            // sees that the session ended.
            Assert.Throws<ResourcesEnumerationException>(() => Enumerate(mode, creds, ProbeType.Applications, "Notepad", "Notepad", 0));
        }

        [Theory]
        [InlineData(false, User, Password, null, true)]
        [InlineData(false, User, "wrong", null, false)]
        [InlineData(true, User, Password, null, true)]
        [InlineData(true, User, "wrong", null, false)]
        [InlineData(true, MfaUser, MfaPassword, MfaKey, true)]
        public async Task WizardLogon_SucceedsOnlyWithTheRightCredentials(bool gateway, string user, string password, string key, bool succeeds)
        {
            string url = gateway ? _store.GatewayUrl : _store.StoreUrl;
            // The wizard starts from GetHomeConfiguration instead of SiteReachability, and its
            // Logon signals failure by returning null rather than throwing.
            AuthCredential auth = await Storefront.GetHomeConfiguration(url);

            Assert.Equal(succeeds, Storefront.Logon(url, auth, Domain, user, password, key) != null);
        }

        /// <summary>
        /// Only Gateway and GatewayMFA use the gateway path; StoreFront and DSAuth use the store
        /// URL.
        /// </summary>
        private string Url(AuthMode mode) => mode == AuthMode.Gateway || mode == AuthMode.GatewayMFA ? _store.GatewayUrl : _store.StoreUrl;

        private AuthCredential Logon(AuthMode mode, string user, string password, string key = null)
        {
            AuthCredential creds = new SiteReachability().Handle(Url(mode));
            // The mode goes over as its int value, and the key stays null for modes without MFA.
            return new LogonHandler().Handle(new LogonInput(Url(mode), creds, Domain, user, password, (int)mode, key));
        }

        private ApplicationInfo Enumerate(AuthMode mode, AuthCredential creds, ProbeType type, string browserName, string publishedName, int aggregation)
        {
            var job = new JobItem { ProbeType = type, AppBrowserName = browserName, AppPublishedName = publishedName };
            // creds.UseSSL, set by reachability, becomes the enumeration's SSL flag; the browser
            // and published names are the same in every test here.
            return new ResourceEnumeration(new Storefront()).Handle(new ResourceEnumerationInput(Url(mode), creds, creds.UseSSL, job, aggregation));
        }

        /// <summary>
        /// Reports a successful launch without starting anything, and keeps the path so the launch
        /// file can be inspected.
        /// </summary>
        private class FakeIca : IIca
        {
            public string LaunchedFile { get; private set; }

            public StatusCode LaunchApp(string icaFilePath)
            {
                LaunchedFile = icaFilePath;
                return StatusCode.AppLaunchSuccess;
            }
        }
    }
}
