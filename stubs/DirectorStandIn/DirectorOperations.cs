// Stand-in for the Director monitoring server: its logon, sessions and service.svc/web operations, apart from any listener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DirectorStandIn
{
    /// <summary>
    /// A logged-on Director session: the three cookies LogOn.aspx sets. Auth stays null for a
    /// session opened without the DESKTOPDIRECTORAUTH cookie.
    /// </summary>
    public class DirectorSession
    {
        public string Id { get; set; }
        public string Auth { get; set; }
        public string XsrfKey { get; set; }
        public string UserName { get; set; }
    }

    public class RegisteredEndpoint
    {
        public int Id { get; set; }
        public string SiteId { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public int TimezoneOffsetInMinutes { get; set; }
        public int Heartbeats { get; set; }
        public DateTime LastHeartbeat { get; set; }
    }

    /// <summary>
    /// Answers the requests DirectorService makes, whatever carries them: the logon page,
    /// LogOn.aspx, LogOff.aspx, the JSON operations under service.svc/web/ (401 without a
    /// session) and GET /results. Keeps registered endpoints, sessions and published results.
    /// </summary>
    public class DirectorOperations
    {
        private const string OperationPrefix = "/service.svc/web/";
        private const string LogOnFailed = "Your logon attempt was unsuccessful.";

        private readonly object _lock = new object();
        private readonly DirectorData _data;
        private readonly string _resultsFile;
        private readonly string _viewState = NewToken(24, true);
        private readonly string _eventValidation = NewToken(16, true);
        private readonly HashSet<string> _csrfTokens = new HashSet<string>();
        private readonly Dictionary<string, DirectorSession> _sessions = new Dictionary<string, DirectorSession>();
        private readonly Dictionary<int, RegisteredEndpoint> _endpoints = new Dictionary<int, RegisteredEndpoint>();
        private readonly List<JObject> _results = new List<JObject>();

        /// <summary>
        /// resultsFile: where each published result is appended as a JSON line; null keeps them
        /// in memory only.
        /// </summary>
        public DirectorOperations(DirectorData data, string resultsFile)
        {
            _data = data;
            _resultsFile = resultsFile;
        }

        public IReadOnlyList<DirectorSession> Sessions { get { lock (_lock) return _sessions.Values.ToList(); } }
        public IReadOnlyList<RegisteredEndpoint> Endpoints { get { lock (_lock) return _endpoints.Values.ToList(); } }
        public IReadOnlyList<JObject> Results { get { lock (_lock) return _results.ToList(); } }
        /// <summary>
        /// How many operation calls were answered 401 for want of a session.
        /// </summary>
        public int Unauthorized { get; private set; }

        public StandInResponse Handle(StandInRequest request)
        {
            lock (_lock)
            {
                var path = request.Path;
                var get = request.Method == "GET";
                if (get && path.EndsWith("/results", StringComparison.OrdinalIgnoreCase))
                    return Json(new JArray(_results).ToString(Formatting.Indented));
                if (!get && path.EndsWith("/LogOn.aspx", StringComparison.OrdinalIgnoreCase))
                    return LogOn(request);
                if (path.EndsWith("/LogOff.aspx", StringComparison.OrdinalIgnoreCase))
                    return LogOff(request);
                var at = path.IndexOf(OperationPrefix, StringComparison.OrdinalIgnoreCase);
                if (!get && at >= 0)
                    return Operation(path.Substring(at + OperationPrefix.Length), request);
                if (get)
                    return LogOnPage();
                return Text(404, "Not found");
            }
        }

        /// <summary>
        /// Opens a session for a user whose credentials were checked; withAuth false leaves out
        /// the DESKTOPDIRECTORAUTH cookie.
        /// </summary>
        public DirectorSession OpenSession(string userName, bool withAuth)
        {
            lock (_lock)
            {
                var session = new DirectorSession
                {
                    Id = NewToken(16, false),
                    Auth = withAuth ? NewToken(16, false) : null,
                    XsrfKey = NewToken(16, false),
                    UserName = userName
                };
                _sessions[session.Id] = session;
                return session;
            }
        }

        private StandInResponse LogOnPage()
        {
            var csrf = NewToken(16, false);
            _csrfTokens.Add(csrf);
            var response = Html(LogOnHtml(""));
            response.Headers.Add(new KeyValuePair<string, string>("Set-Cookie", "CsrfToken=" + csrf + "; path=/; HttpOnly"));
            return response;
        }

        private string LogOnHtml(string message)
        {
            return "<!DOCTYPE html>\n<html><head><title>Director stand-in: Log On</title></head><body>\n"
                + "<form method=\"post\" action=\"LogOn.aspx?ReturnUrl=%2fDirector&amp;cc=true\" id=\"form1\">\n"
                + "<input type=\"hidden\" name=\"__VIEWSTATE\" id=\"__VIEWSTATE\" value=\"" + _viewState + "\" />\n"
                + "<input type=\"hidden\" name=\"__EVENTVALIDATION\" id=\"__EVENTVALIDATION\" value=\"" + _eventValidation + "\" />\n"
                + "<p>" + message + "</p>\n"
                + "User name <input name=\"UserName\" /> Password <input name=\"Password\" type=\"password\" /> Domain <input name=\"Domain\" />\n"
                + "<input type=\"submit\" name=\"Submit\" value=\"Log On\" />\n</form></body></html>\n";
        }

        /// <summary>
        /// Accepts the form DirectorService posts when view state, event validation and the
        /// CsrfToken cookie come from a logon page and the user, password and domain match the
        /// data file: 302 with the session cookies. Otherwise the page again, with no cookie.
        /// </summary>
        private StandInResponse LogOn(StandInRequest request)
        {
            var form = new Dictionary<string, string>();
            foreach (var part in request.Body.Split('&'))
            {
                var pair = part.Split(new[] { '=' }, 2);
                form[WebUtility.UrlDecode(pair[0])] = pair.Length == 2 ? WebUtility.UrlDecode(pair[1]) : "";
            }

            string csrf, viewState, eventValidation, userName, password, domain;
            request.Cookies().TryGetValue("CsrfToken", out csrf);
            form.TryGetValue("__VIEWSTATE", out viewState);
            form.TryGetValue("__EVENTVALIDATION", out eventValidation);
            form.TryGetValue("UserName", out userName);
            form.TryGetValue("Password", out password);
            form.TryGetValue("Domain", out domain);
            var user = _data.Users.FirstOrDefault(u =>
                string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(u.Domain, domain, StringComparison.OrdinalIgnoreCase)
                && u.Password == password);
            if (csrf == null || !_csrfTokens.Remove(csrf) || viewState != _viewState || eventValidation != _eventValidation || user == null)
                return Html(LogOnHtml(LogOnFailed));

            var session = OpenSession(user.Domain + "\\" + user.UserName, true);
            var response = Html("<html><body>Logged on.</body></html>");
            response.Status = 302;
            response.Headers.Add(new KeyValuePair<string, string>("Location", "/Director/default.html"));
            response.Headers.Add(new KeyValuePair<string, string>("Set-Cookie", "DESKTOPDIRECTORSESSION=" + session.Id + "; path=/; HttpOnly"));
            response.Headers.Add(new KeyValuePair<string, string>("Set-Cookie", "XSRF_KEY=" + session.XsrfKey + "; path=/"));
            response.Headers.Add(new KeyValuePair<string, string>("Set-Cookie", "DESKTOPDIRECTORAUTH=" + session.Auth + "; path=/; HttpOnly"));
            return response;
        }

        private StandInResponse LogOff(StandInRequest request)
        {
            string id;
            if (request.Cookies().TryGetValue("DESKTOPDIRECTORSESSION", out id))
                _sessions.Remove(id);
            return Html("<html><body>Logged off.</body></html>");
        }

        /// <summary>
        /// A session is the DESKTOPDIRECTORSESSION cookie of an open session, its
        /// DESKTOPDIRECTORAUTH cookie when it has one, and its XSRF key in the X-XSRF-Token header.
        /// </summary>
        private DirectorSession FindSession(StandInRequest request)
        {
            var cookies = request.Cookies();
            string id, auth;
            DirectorSession session;
            cookies.TryGetValue("DESKTOPDIRECTORSESSION", out id);
            cookies.TryGetValue("DESKTOPDIRECTORAUTH", out auth);
            if (id == null || !_sessions.TryGetValue(id, out session))
                return null;
            if (session.Auth != null && session.Auth != auth)
                return null;
            return session.XsrfKey == request.Headers["X-XSRF-Token"] ? session : null;
        }

        private StandInResponse Operation(string name, StandInRequest request)
        {
            if (FindSession(request) == null)
            {
                Unauthorized++;
                return Text(401, "No Director session. " + LogOnFailed);
            }

            JObject body;
            try
            {
                body = request.Body.Trim().Length == 0 ? new JObject() : JObject.Parse(request.Body);
            }
            catch (JsonException e)
            {
                return Text(400, "Bad request body: " + e.Message);
            }

            var site = _data.Sites.FirstOrDefault(s => s.Id == (string)body["siteId"]);
            switch (name)
            {
                case "SendProbeEndpointHeartbeat":
                    return Json(new JObject { ["SendProbeEndpointHeartbeatResult"] = Heartbeat(body) });
                case "GetConfiguredAppDetails":
                    return Json(new JObject { ["GetConfiguredAppDetailsResult"] = site != null ? site.Apps : new JArray() });
                case "GetConfiguredDesktopDetails":
                    return Json(new JObject { ["GetConfiguredDesktopDetailsResult"] = site != null ? site.Desktops : new JArray() });
                case "GetInitializationData":
                    return Json(new JObject
                    {
                        ["GetInitializationDataResult"] = new JObject
                        {
                            ["Sites"] = new JArray(_data.Sites.Select(s => new JObject
                            {
                                ["Id"] = s.Id,
                                ["Name"] = s.Name,
                                ["FeatureToggleData"] = new JObject { ["DesktopProbing"] = s.DesktopProbing }
                            }))
                        }
                    });
                case "GetFeatureEnabledSites":
                    return Json(new JObject
                    {
                        ["GetFeatureEnabledSitesResult"] = new JObject
                        {
                            ["Sites"] = new JArray(_data.Sites.Select(s => new JObject { ["Id"] = s.Id, ["Name"] = s.Name }))
                        }
                    });
                case "PublishProbeResults":
                    Record(body);
                    return Json("");
                case "GetProbeBrokerSessions":
                    return Json(new JObject
                    {
                        ["GetProbeBrokerSessionsResult"] = new JArray(_data.BrokerSessions
                            .Where(s => s.SiteId == (string)body["siteId"]
                                && string.Equals(s.UserName, (string)body["userName"], StringComparison.OrdinalIgnoreCase)
                                && string.Equals(s.MachineName, (string)body["machineName"], StringComparison.OrdinalIgnoreCase))
                            .Select(s => s.SessionId))
                    });
                case "PerformSessionControlOperationOnSessions":
                    var ids = (body["sessionIds"] as JArray ?? new JArray()).Select(t => (string)t).ToList();
                    if ((string)body["operation"] == "LogOff")
                        _data.BrokerSessions.RemoveAll(s => s.SiteId == (string)body["siteId"] && ids.Contains(s.SessionId));
                    return Json("");
                default:
                    return Text(404, "Unknown operation " + name);
            }
        }

        /// <summary>
        /// A null or -1 endpointId registers a new endpoint; any other id is kept and sent back.
        /// </summary>
        private int Heartbeat(JObject body)
        {
            var given = (int?)body["endpointId"];
            var id = given == null || given == -1 ? (_endpoints.Count == 0 ? 1 : _endpoints.Keys.Max() + 1) : given.Value;
            RegisteredEndpoint endpoint;
            if (!_endpoints.TryGetValue(id, out endpoint))
                _endpoints[id] = endpoint = new RegisteredEndpoint { Id = id };
            endpoint.SiteId = (string)body["siteId"];
            endpoint.Name = (string)body["endpointName"];
            endpoint.Version = (string)body["endpointVersion"];
            endpoint.TimezoneOffsetInMinutes = (int?)body["timezoneOffsetInMinutes"] ?? 0;
            endpoint.Heartbeats++;
            endpoint.LastHeartbeat = DateTime.Now;
            return id;
        }

        private void Record(JObject body)
        {
            var result = new JObject { ["receivedAt"] = DateTime.Now.ToString("o") };
            result.Merge(body);
            _results.Add(result);
            if (_resultsFile != null)
                File.AppendAllText(_resultsFile, result.ToString(Formatting.None) + Environment.NewLine);
        }

        private static StandInResponse Json(object body)
        {
            return new StandInResponse { Body = body is JToken ? ((JToken)body).ToString(Formatting.None) : (string)body };
        }

        private static StandInResponse Html(string body)
        {
            return new StandInResponse { ContentType = "text/html; charset=utf-8", Body = body };
        }

        private static StandInResponse Text(int status, string body)
        {
            return new StandInResponse { Status = status, ContentType = "text/plain; charset=utf-8", Body = body };
        }

        /// <summary>
        /// Random token: Base64 (like ASP.NET view state) or hex (safe in a cookie).
        /// </summary>
        private static string NewToken(int bytes, bool base64)
        {
            var buffer = new byte[bytes];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(buffer);
            return base64 ? Convert.ToBase64String(buffer) : BitConverter.ToString(buffer).Replace("-", "");
        }
    }
}
