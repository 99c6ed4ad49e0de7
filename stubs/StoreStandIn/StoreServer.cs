// Stand-in for the StoreFront store and its gateway: serves what ProbeEndPoint's Storefront client calls, from store.json.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace StoreStandIn
{
    /// <summary>
    /// The store under StorePath and, when the data file says a gateway fronts it, the gateway
    /// under GatewayPath with the same store behind it. Sessions live in memory, keyed by cookie.
    /// </summary>
    public class StoreServer
    {
        public const string StorePath = "/Obrotro/Store";
        public const string GatewayPath = "/gateway";

        private readonly StoreData _data;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, Account> _gatewaySessions = new Dictionary<string, Account>();
        private HttpListener _listener;

        public StoreServer(string dataFile)
        {
            _data = JsonConvert.DeserializeObject<StoreData>(File.ReadAllText(dataFile));
        }

        /// <summary>
        /// Listens on the prefix, e.g. "http://127.0.0.1:8090/".
        /// </summary>
        public void Start(string prefix)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            (int status, string type, string body) reply;
            try
            {
                string text;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }

                NameValueCollection form = HttpUtility.ParseQueryString(text);
                string path = context.Request.Url.AbsolutePath;
                reply = path.StartsWith(GatewayPath + "/") ? Gateway(context, path.Substring(GatewayPath.Length), form)
                    : path.StartsWith(StorePath + "/") ? Store(context, path.Substring(StorePath.Length + 1), form, null)
                    : NotFound();
            }
            catch (Exception e)
            {
                reply = (500, "text/plain", e.Message);
            }

            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply.body);
                context.Response.StatusCode = reply.status;
                context.Response.ContentType = reply.type;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // the listener already answered (e.g. 411) or the client went away
            }
        }

        /// <summary>
        /// Gateway: logon form, login, logout; everything else needs its NSC_AAAC session, else
        /// redirects to the logon page.
        /// </summary>
        private (int, string, string) Gateway(HttpListenerContext context, string path, NameValueCollection form)
        {
            if (!_data.Gateway)
                return NotFound();

            switch (path)
            {
                case "/auth/requirements":
                    return Xml(GatewayForm(null));
                case "/auth/login":
                    string[] login = (form["login"] ?? "").Split('\\');
                    Account user = Find(login.Length > 1 ? login[0] : null, login.Last(), form["passwd"]);
                    if (user == null || (user.RegistrationKey ?? "") != (form["passwd1"] ?? ""))
                        return Xml(GatewayForm("errors.badCredentials"));

                    string id = NewId();
                    lock (_lock) _gatewaySessions[id] = user;
                    context.Response.AppendHeader("Set-Cookie", "NSC_AAAC=" + id + "; Path=/");
                    return Xml("<AuthenticationRequirements><PostBack>/p/u/setClient.do</PostBack><Result>success</Result></AuthenticationRequirements>");
                case "/auth/logout":
                    lock (_lock) _gatewaySessions.Remove(CookieOf(context, "NSC_AAAC") ?? "");
                    return (200, "text/plain", "");
            }

            Account gatewayUser;
            lock (_lock) _gatewaySessions.TryGetValue(CookieOf(context, "NSC_AAAC") ?? "", out gatewayUser);
            if (gatewayUser == null)
                return Redirect(context, GatewayPath + "/logon/index.html");
            if (path == "/p/u/setClient.do")
                return Redirect(context, $"http://{context.Request.Url.Authority}{GatewayPath}{StorePath}/");
            if (path.StartsWith(StorePath + "/"))
                return Store(context, path.Substring(StorePath.Length + 1), form, gatewayUser);

            return NotFound();
        }

        /// <summary>
        /// Store actions; gatewayUser is the gateway session's user when reached through the
        /// gateway (which offers single sign-on instead of DS auth).
        /// </summary>
        private (int, string, string) Store(HttpListenerContext context, string action, NameValueCollection form, Account gatewayUser)
        {
            if (action == "Home/Configuration")
            {
                var created = new Session { Id = NewId(), Csrf = NewId(), Gateway = gatewayUser };
                lock (_lock) _sessions[created.Id] = created;
                context.Response.AppendHeader("Set-Cookie", "ASP.NET_SessionId=" + created.Id + "; Path=/");
                context.Response.AppendHeader("Set-Cookie", "CsrfToken=" + created.Csrf + "; Path=/");
                return Xml($"<clientSettings><authManager dsAuth=\"{(DsAuth(created) ? "true" : "false")}\" /></clientSettings>");
            }

            Session session;
            lock (_lock) _sessions.TryGetValue(CookieOf(context, "ASP.NET_SessionId") ?? "", out session);
            if (session == null || context.Request.Headers["Csrf-Token"] != session.Csrf)
                return (403, "text/plain", "No session");

            switch (action)
            {
                case "Authentication/GetAuthMethods":
                    return Xml("<authMethods><method name=\"ExplicitForms\" url=\"ExplicitAuth/Login\" />"
                        + (DsAuth(session) ? "<method name=\"DSAuth\" url=\"DSAuth/Login\" />" : "")
                        + (session.Gateway != null ? "<method name=\"ObrotroAGBasic\" url=\"GatewayAuth/Login\" />" : "")
                        + "</authMethods>");
                case "ExplicitAuth/Login":
                    return Xml($"<AuthenticationRequirements><PostBack>ExplicitAuth/LoginAttempt</PostBack><StateContext>{NewId()}</StateContext></AuthenticationRequirements>");
                case "ExplicitAuth/LoginAttempt":
                    return SignIn(context, session, Find(form["domain"], form["username"], form["password"]));
                case "GatewayAuth/Login":
                    return SignIn(context, session, session.Gateway);
                case "DSAuth/Login":
                    if (!DsAuth(session))
                        return NotFound();

                    string[] basic = Encoding.UTF8.GetString(Convert.FromBase64String((context.Request.Headers["Authorization"] ?? "Basic ").Substring(6))).Split(new[] { ':' }, 2);
                    string[] login = basic[0].Split('\\');
                    session.User = basic.Length == 2 ? Find(login.Length > 1 ? login[0] : null, login.Last(), basic[1]) : null;
                    if (session.User == null)
                        return (401, "text/plain", "Invalid credentials");

                    session.Token = NewId();
                    return Xml($"<requesttokenresponse><token>{session.Token}</token><expiry>{DateTime.UtcNow.AddMinutes(5):o}</expiry></requesttokenresponse>");
            }

            bool signedIn = session.User != null
                && ((session.AuthId != null && CookieOf(context, "ObrotroAuthId") == session.AuthId)
                    || (session.Token != null && context.Request.Headers["Authorization"] == "ObrotroAuth " + session.Token));
            if (!signedIn)
                return (401, "text/plain", "Not signed in");

            if (action == "Resources/List")
            {
                var resources = _data.Resources.Select(r => new { id = r.Id, name = r.Name, desktopid = r.DesktopId, isdesktop = r.DesktopId != null, launchurl = "Resources/LaunchIca/" + Key(r.Id) + ".ica" });
                return (200, "application/json", JsonConvert.SerializeObject(new { resources }));
            }

            if (action.StartsWith("Resources/LaunchIca/") && action.EndsWith(".ica"))
            {
                Resource resource = _data.Resources.FirstOrDefault(r => Key(r.Id) == action.Substring(20, action.Length - 24));
                return resource == null ? NotFound() : (200, "application/x-ica", Ica(resource, session.User));
            }

            if (action == "Authentication/Logoff")
            {
                lock (_lock) _sessions.Remove(session.Id);
                return (200, "text/plain", "");
            }

            return NotFound();
        }

        private (int, string, string) SignIn(HttpListenerContext context, Session session, Account user)
        {
            if (user == null)
                return Xml("<AuthenticationStatus><Result>fail</Result><ErrorMessage>Incorrect user name or password</ErrorMessage></AuthenticationStatus>");

            session.User = user;
            session.AuthId = NewId();
            context.Response.AppendHeader("Set-Cookie", "ObrotroAuthId=" + session.AuthId + "; Path=/");
            return Xml("<AuthenticationStatus><Result>success</Result></AuthenticationStatus>");
        }

        /// <summary>
        /// The gateway's logon form; passwd1 (the registration key) is asked for when some user
        /// has one.
        /// </summary>
        private string GatewayForm(string error)
        {
            string Field(string id) => $"<Requirement><Credential><ID>{id}</ID></Credential></Requirement>";
            return $"<AuthenticationRequirements><PostBack>/auth/login</PostBack><StateContext>{NewId()}</StateContext>"
                + (error == null ? "" : $"<l20n-error>{error}</l20n-error>")
                + "<Requirements>" + Field("login") + Field("passwd")
                + (_data.Users.Any(u => u.RegistrationKey != null) ? Field("passwd1") : "")
                + "</Requirements></AuthenticationRequirements>";
        }

        /// <summary>
        /// The launch file, with the logged-on user's Domain and Username, as the session client
        /// stand-in reads them for its session.
        /// </summary>
        private static string Ica(Resource resource, Account user)
        {
            return string.Join("\r\n",
                "[Encoding]", "InputEncoding=UTF8",
                "[WFClient]", "Version=2",
                "[ApplicationServers]", resource.Name + "=",
                "[" + resource.Name + "]",
                "Address=" + resource.Address,
                "Domain=" + user.Domain,
                "Username=" + user.User,
                "InitialProgram=#" + resource.Name,
                "Title=" + resource.Name,
                "DesktopViewer-ForceFullScreenStartup=" + (resource.DesktopId != null ? "On" : "Off"),
                "TransportDriver=TCP/IP",
                "WinStationDriver=ICA 3.0",
                "LaunchReference=" + NewId());
        }

        private bool DsAuth(Session session) => _data.DsAuth && session.Gateway == null;

        private Account Find(string domain, string user, string password)
        {
            return _data.Users.FirstOrDefault(u => string.Equals(u.User, user, StringComparison.OrdinalIgnoreCase) && u.Password == password
                && (string.IsNullOrEmpty(domain) || string.Equals(u.Domain, domain, StringComparison.OrdinalIgnoreCase)));
        }

        private static string CookieOf(HttpListenerContext context, string name) => context.Request.Cookies[name]?.Value;

        private static string Key(string id) => Convert.ToBase64String(Encoding.UTF8.GetBytes(id)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private static string NewId() => Guid.NewGuid().ToString("N");

        private static (int, string, string) Xml(string body) => (200, "application/xml", body);

        private static (int, string, string) NotFound() => (404, "text/plain", "Not found");

        private static (int, string, string) Redirect(HttpListenerContext context, string location)
        {
            context.Response.RedirectLocation = location;
            return (302, "text/plain", "");
        }

        private class Session
        {
            public string Id, Csrf, AuthId, Token;
            public Account User, Gateway;
        }
    }

    /// <summary>
    /// store.json: whether a gateway fronts the store and DS auth is offered, users, resources.
    /// </summary>
    public class StoreData
    {
        public bool Gateway { get; set; }
        public bool DsAuth { get; set; }
        public List<Account> Users { get; set; }
        public List<Resource> Resources { get; set; }
    }

    public class Account
    {
        public string Domain { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string RegistrationKey { get; set; }
    }

    public class Resource
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string DesktopId { get; set; }
        public string Address { get; set; }
    }
}
