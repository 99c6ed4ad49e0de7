using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ProbeEndPoint
{
    /// <summary>
    /// Client of the StoreFront store and of the gateway in front of it. Every call is a POST with
    /// the session cookies kept in the AuthCredential; paths in the replies are relative to the URL
    /// the call was given (the store URL, or the gateway URL in gateway mode).
    /// </summary>
    public class Storefront : IStoreFront
    {
        #region Constants

        private const String HomeConfigurationPath = "Home/Configuration";
        private const String GetAuthMethodsPath = "Authentication/GetAuthMethods";
        private const String ExplicitLoginPath = "ExplicitAuth/Login";
        private const String ResourcesListPath = "Resources/List";
        private const String LaunchIcaPath = "Resources/LaunchIca/";
        private const String LogoffPath = "Authentication/Logoff";
        private const String NsgLoginFormPath = "/auth/requirements";
        private const String NsgLogoutPath = "/auth/logout";
        private const String NsgLogonPage = "/logon/index.html";
        private const String DsAuthMethod = "DSAuth";
        private const String GatewaySsoMethod = "ObrotroAGBasic";
        private const String CsrfCookie = "CsrfToken";
        private const String AuthCookie = "ObrotroAuthId";
        private const String FormContentType = "application/x-www-form-urlencoded";
        private const Int32 Timeout = 30 * 1000;

        #endregion

        /// <summary>
        /// Status, body and redirect target of one store or gateway answer.
        /// </summary>
        private class Reply
        {
            public HttpStatusCode Status { get; set; }
            public String Body { get; set; }
            public String Location { get; set; }
        }

        #region Reachability

        /// <summary>
        /// Asks the URL for the store's home configuration. A redirect to the gateway logon page
        /// means a gateway fronts the store. Returns null when the URL is not reachable or answers
        /// anything else.
        /// </summary>
        public static async Task<AuthCredential> GetHomeConfiguration(string url)
        {
            // The certificate stays, so that one the user has accepted passes the check again.
            Globals.SFCertificateInsecure = false;
            Globals.SFCertificateInvalid = false;
            try
            {
                var creds = new AuthCredential { UseSSL = url.StartsWith("https:", StringComparison.OrdinalIgnoreCase), CookieHost = new Uri(url).Host };
                Reply reply = await Task.Run(() => Send(Combine(url, HomeConfigurationPath), String.Empty, creds));
                if ((Int32)reply.Status / 100 == 3 && (reply.Location ?? String.Empty).Contains(NsgLogonPage))
                {
                    creds.IsNsgPresent = true;
                    return creds;
                }

                if (reply.Status != HttpStatusCode.OK)
                {
                    LogFactory.Instance.Info($"Home configuration of {url} answered {(int)reply.Status}");
                    return null;
                }

                creds.IsDSAuthPresent = (String)Named(ParseXml(reply), "authManager").FirstOrDefault()?.Attribute("dsAuth") == "true";
                return creds;
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err($"Store {url} not reachable. Exception: {ex}");
                return null;
            }
        }

        /// <summary>
        /// Trusts a valid certificate; keeps one from an untrusted issuer for the user to decide on,
        /// refused until the user has accepted that certificate; refuses any other (name mismatch,
        /// unreadable), marking it invalid.
        /// </summary>
        private static bool ValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            Boolean accepted = Globals.ProceedWithInvalidCertSF && Globals.SFCertificate != null && Globals.SFCertificate.GetCertHashString() == cert.GetCertHashString();
            Globals.SFCertificate = null;
            Globals.SFCertificateInsecure = false;
            Globals.SFCertificateInvalid = false;

            if (error == SslPolicyErrors.None)
                return true;

            if (error == SslPolicyErrors.RemoteCertificateChainErrors)
            {
                Globals.SFCertificate = new X509Certificate2(cert);
                Globals.SFCertificateInsecure = !accepted;
                return accepted;
            }

            Globals.SFCertificateInvalid = true;
            return false;
        }

        #endregion

        #region Store logon (explicit forms, DS auth)

        /// <summary>
        /// Lists the store's auth methods; LoginPath gets the DS auth token URL when the store
        /// offers it.
        /// </summary>
        public static AuthCredential GetAuthMethodsTokens(string url, AuthCredential creds)
        {
            creds.LoginPath = GetAuthMethodUrl(url, DsAuthMethod, creds);
            return creds;
        }

        /// <summary>
        /// Fetches the explicit forms logon form: its PostBack and StateContext.
        /// </summary>
        public static AuthCredential GetSfLogonForm(string url, AuthCredential creds)
        {
            XDocument form = ParseXml(Expect(Send(Combine(url, ExplicitLoginPath), String.Empty, creds)));
            creds.PostBack = Value(form, "PostBack");
            creds.StateContext = Value(form, "StateContext");
            return creds;
        }

        /// <summary>
        /// Posts the credentials to the form's PostBack; the store answers with its ObrotroAuthId
        /// cookie on success.
        /// </summary>
        public static AuthCredential PerformLoginStoreFront(string url, string postBack, string domain, string password, string user, AuthCredential creds)
        {
            if (String.IsNullOrEmpty(postBack))
                throw new Exception(ApiConstants.POSTBACK_URL_ERROR_MSG);

            String body = Form("username", user, "password", password, "domain", domain, "saveCredentials", "false", "loginBtn", "Log On", "StateContext", creds.StateContext);
            XDocument result = ParseXml(Expect(Send(Combine(url, postBack), body, creds)));
            if (Value(result, "Result") != "success" || creds.AuthToken == null)
                throw new Exception(ApiConstants.INVALID_CREDENTIALS);

            return creds;
        }

        /// <summary>
        /// Requests a store token (Globals.xmlPayloadTemplate) from the DS auth login path with the
        /// user's credentials; later calls send it as a ObrotroAuth authorization.
        /// </summary>
        public static AuthCredential PerformLoginStoreFrontDsAuth(string url, string loginPath, string domain, string password, string user, AuthCredential creds)
        {
            if (String.IsNullOrEmpty(loginPath))
                throw new Exception(ApiConstants.NOT_GETTING_EXPECTED_RESPONSE);

            String payload = Globals.xmlPayloadTemplate
                .Replace("__service__", new Uri(url).Segments.Last().Trim('/'))
                .Replace("__service_url__", SecurityElement.Escape(url));
            String basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(LoginName(domain, user) + ":" + password));
            Reply reply = Send(loginPath, payload, creds, "application/vnd.obrotro.requesttoken+xml", basic);
            if (reply.Status == HttpStatusCode.Unauthorized || reply.Status == HttpStatusCode.Forbidden)
                throw new Exception(ApiConstants.INVALID_CREDENTIALS);

            creds.AuthTokenSvc = Value(ParseXml(Expect(reply)), "token");
            if (String.IsNullOrEmpty(creds.AuthTokenSvc))
                throw new Exception(ApiConstants.NOT_GETTING_EXPECTED_RESPONSE);

            return creds;
        }

        #endregion

        #region Gateway logon

        /// <summary>
        /// Fetches the gateway's logon form. Its PostBack is kept twice: PostBack_NSG stays, so a
        /// PostBack unchanged after the login tells the caller the gateway refused it.
        /// </summary>
        public static AuthCredential GetLoginFormNsg(string url, AuthCredential creds)
        {
            XDocument form = ParseXml(Expect(Send(Combine(url, NsgLoginFormPath), String.Empty, creds)));
            creds.PostBack = Value(form, "PostBack");
            if (String.IsNullOrEmpty(creds.PostBack))
                throw new Exception(ApiConstants.POSTBACK_URL_ERROR_MSG);

            creds.PostBack_NSG = creds.PostBack;
            creds.StateContext = Value(form, "StateContext");
            List<String> fields = Named(form, ApiConstants.CREDENTIAL).Select(c => Value(c, ApiConstants.ID)).ToList();
            creds.GetAuthHeaderFields = new GetAuthHeaderFields
            {
                Login = fields.Find(f => f == ApiConstants.LOGIN),
                Passwd = fields.Find(f => f == ApiConstants.PASSWD),
                Passwd1 = fields.Find(f => f == ApiConstants.PASSWD1)
            };
            if (creds.GetAuthHeaderFields.Login == null || creds.GetAuthHeaderFields.Passwd == null)
                throw new Exception(ApiConstants.NOT_GETTING_EXPECTED_RESPONSE);

            return creds;
        }

        public static AuthCredential PerformLoginNsg(string url, string postBack, string domain, string password, string user, AuthCredential creds)
        {
            return LoginNsg(url, postBack, domain, user, password, null, creds);
        }

        /// <summary>
        /// Gateway login that also sends the registration key as the second password (passwd1);
        /// fails when the gateway's form has no such field.
        /// </summary>
        public static AuthCredential PerformMFALogin(string url, string postBack, string user, string domain, string password, string registrationKey, AuthCredential creds)
        {
            if (creds.GetAuthHeaderFields?.Passwd1 == null)
                throw new Exception(ApiConstants.UNKNOWN_GATEWAY_REGISTRATIONKEY);

            return LoginNsg(url, postBack, domain, user, password, registrationKey, creds);
        }

        /// <summary>
        /// Asks the gateway for the client's store (setClient); its redirect target is the store URL
        /// behind the gateway.
        /// </summary>
        public static AuthCredential GetNsgSfUrl(string url, AuthCredential creds)
        {
            Reply reply = Expect(Send(Combine(url, ApiConstants.SET_CLIENT_POSTBACK_URL), Form("nsg-setclient", "wica"), creds));
            if (String.IsNullOrEmpty(reply.Location) || reply.Location.Contains(NsgLogonPage))
                throw new Exception(ApiConstants.NOT_GETTING_EXPECTED_RESPONSE);

            creds.SFURL_NSG = new Uri(new Uri(url), reply.Location).ToString().TrimEnd('/');
            return creds;
        }

        /// <summary>
        /// Home configuration of the store behind the gateway: starts the store session.
        /// </summary>
        public static AuthCredential GetNsgSfHomeConfig(string url, AuthCredential creds)
        {
            Reply reply = Expect(Send(Combine(creds.SFURL_NSG, HomeConfigurationPath), String.Empty, creds));
            if (reply.Status != HttpStatusCode.OK || creds.SessionID == null)
                throw new Exception(ApiConstants.NOT_GETTING_EXPECTED_RESPONSE);

            ParseXml(reply);
            return creds;
        }

        /// <summary>
        /// LoginPath gets the store's gateway single sign-on method.
        /// </summary>
        public static AuthCredential GetNsgSfAuthMethods(string url, AuthCredential creds)
        {
            creds.LoginPath = GetAuthMethodUrl(creds.SFURL_NSG, GatewaySsoMethod, creds);
            if (creds.LoginPath == null)
                throw new Exception(ApiConstants.NOT_GETTING_EXPECTED_RESPONSE);

            return creds;
        }

        /// <summary>
        /// Signs on to the store with the gateway session; the store answers with its ObrotroAuthId
        /// cookie on success.
        /// </summary>
        public static AuthCredential PerformNsgSfSsoLogon(string url, AuthCredential creds)
        {
            XDocument result = ParseXml(Expect(Send(creds.LoginPath, String.Empty, creds)));
            if (Value(result, "Result") != "success" || creds.AuthToken == null)
                throw new Exception(ApiConstants.INVALID_CREDENTIALS);

            return creds;
        }

        #endregion

        #region Logoff and wizard logon

        /// <summary>
        /// Ends the store session, then the gateway's. Failures are only logged: the probe results
        /// are already recorded.
        /// </summary>
        public static async Task LogOffFromStoreFront(string url, AuthCredential creds)
        {
            try
            {
                String store = creds.IsNsgPresent ? creds.SFURL_NSG : url;
                if (store != null && creds.SessionID != null)
                    await Task.Run(() => Send(Combine(store, LogoffPath), String.Empty, creds));
                if (creds.NSC_AAAC != null)
                    await Task.Run(() => Send(Combine(url, NsgLogoutPath), String.Empty, creds));
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Storefront logoff failed. Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// The wizard's logon check, after GetHomeConfiguration: the same flows as the probe's auth
        /// methods, picked from the gateway's presence and the registration key (gateway), or DS
        /// auth's presence (store). Returns null on any failure.
        /// </summary>
        public static AuthCredential Logon(string url, AuthCredential creds, string domain, string user, string password, string registrationKey)
        {
            try
            {
                if (creds.IsNsgPresent)
                {
                    creds = GetLoginFormNsg(url, creds);
                    creds = String.IsNullOrEmpty(registrationKey)
                        ? PerformLoginNsg(url, creds.PostBack, domain, password, user, creds)
                        : PerformMFALogin(url, creds.PostBack, user, domain, password, registrationKey, creds);
                    if (creds.PostBack == creds.PostBack_NSG)
                        throw new Exception(ApiConstants.INVALID_CREDENTIALS);

                    creds = GetNsgSfUrl(url, creds);
                    creds = GetNsgSfHomeConfig(url, creds);
                    creds = GetNsgSfAuthMethods(url, creds);
                    return PerformNsgSfSsoLogon(url, creds);
                }

                creds = GetAuthMethodsTokens(url, creds);
                if (creds.IsDSAuthPresent)
                    return PerformLoginStoreFrontDsAuth(url, creds.LoginPath, domain, password, user, creds);

                creds = GetSfLogonForm(url, creds);
                return PerformLoginStoreFront(url, creds.PostBack, domain, password, user, creds);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err($"Logon to {url} failed. Exception: {ex}");
                return null;
            }
        }

        #endregion

        #region IStoreFront

        /// <summary>
        /// Lists the user's apps and desktops (JSON "resources": id, name, desktopid).
        /// </summary>
        public async Task<List<ApplicationInfo>> GetResourcesFromStoreFront(string sfurl, AuthCredential creds, bool useSsl)
        {
            String body = Form("format", "json", "resourceDetails", "Default", "isUsingHttps", useSsl ? "Yes" : "No");
            Reply reply = await Task.Run(() => Expect(Send(Combine(sfurl, ResourcesListPath), body, creds)));
            if (String.IsNullOrWhiteSpace(reply.Body))
                throw new Exception(ApiConstants.EMPTY_RESPONSE_FROM_SERVER);

            return JObject.Parse(reply.Body)["resources"]
                .Select(r => new ApplicationInfo { AppTitle = (String)r["name"], ID = (String)r["id"], DesktopId = (String)r["desktopid"] })
                .ToList();
        }

        /// <summary>
        /// Downloads the launch file of the resource, from the store behind the gateway when there
        /// is one.
        /// </summary>
        public string RetrieveIca(string webUrl, AuthCredential creds, ApplicationInfo appInfo)
        {
            String store = creds.IsNsgPresent ? creds.SFURL_NSG : webUrl;
            String key = Convert.ToBase64String(Encoding.UTF8.GetBytes(appInfo.ID)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            Reply reply = Expect(Send(Combine(store, LaunchIcaPath + key + ".ica"), Globals.icaLaunchXmlPayload, creds, "application/xml"));
            if (String.IsNullOrWhiteSpace(reply.Body))
                throw new Exception(ApiConstants.EMPTY_RESPONSE_FROM_SERVER);

            return reply.Body;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Gateway login with the form's field names. A refusal (the form again, with its error
        /// code) leaves PostBack as the gateway's own; success moves it on and sets NSC_AAAC.
        /// </summary>
        private static AuthCredential LoginNsg(string url, string postBack, string domain, string user, string password, string registrationKey, AuthCredential creds)
        {
            if (String.IsNullOrEmpty(postBack))
                throw new Exception(ApiConstants.POSTBACK_URL_ERROR_MSG);

            GetAuthHeaderFields fields = creds.GetAuthHeaderFields;
            String body = Form(fields.Login, LoginName(domain, user), fields.Passwd, password, "StateContext", creds.StateContext);
            if (registrationKey != null)
                body += "&" + Form(fields.Passwd1, registrationKey);

            XDocument result = ParseXml(Expect(Send(Combine(url, postBack), body, creds)));
            String error = Value(result, ApiConstants.ERROR_CODE);
            if (error != null)
            {
                LogFactory.Instance.Info(String.Format(ApiConstants.ERROR_MSG, registrationKey == null ? ApiConstants.INVALID_CREDENTIALS : ApiConstants.WRONG_PASSWORD_OR_OTP) + " (" + error + ")");
                creds.PostBack = creds.PostBack_NSG;
                return creds;
            }

            creds.PostBack = Value(result, "PostBack");
            if (String.IsNullOrEmpty(creds.PostBack))
                throw new Exception(ApiConstants.POSTBACK_URL_ERROR_MSG);
            if (creds.NSC_AAAC == null)
                throw new Exception(ApiConstants.NOT_GETTING_EXPECTED_RESPONSE);

            return creds;
        }

        /// <summary>
        /// URL of the named method in the store's auth method list, null when not offered.
        /// </summary>
        private static String GetAuthMethodUrl(String storeUrl, String method, AuthCredential creds)
        {
            XDocument methods = ParseXml(Expect(Send(Combine(storeUrl, GetAuthMethodsPath), String.Empty, creds)));
            String path = (String)Named(methods, "method").FirstOrDefault(m => (String)m.Attribute("name") == method)?.Attribute("url");
            return path == null ? null : Combine(storeUrl, path);
        }

        /// <summary>
        /// POSTs the body with the session cookies, the CSRF header and, after a DS auth logon, the
        /// store token. Redirects are not followed; error statuses come back as replies. Session
        /// cookies the server sets are stored in creds.
        /// </summary>
        private static Reply Send(String url, String body, AuthCredential creds, String contentType = FormContentType, String authorization = null)
        {
            HttpWebRequest request = (HttpWebRequest)(WebRequest.Create(new Uri(url)));
            request.Method = "POST";
            request.Accept = "application/xml, text/xml, application/json, */*";
            request.UserAgent = Globals.userAgent;
            request.Headers.Add("Accept-Language", "en-us,en;q=0.5");
            request.Headers.Add("Cache-Control", "no-cache");
            String cookies = String.Join("; ", new[]
                {
                    Cookie(ApiConstants.ASP_NET_SESSION_ID, creds.SessionID), Cookie(CsrfCookie, creds.CSRFToken),
                    Cookie(AuthCookie, creds.AuthToken), Cookie(ApiConstants.NSC_AAAC, creds.NSC_AAAC)
                }.Where(c => c != null));
            if (cookies.Length > 0)
                request.Headers.Add("Cookie", cookies);
            if (creds.CSRFToken != null)
                request.Headers.Add(ApiConstants.CSRF_TOKEN, creds.CSRFToken);
            if (authorization != null || creds.AuthTokenSvc != null)
                request.Headers.Add("Authorization", authorization ?? "ObrotroAuth " + creds.AuthTokenSvc);
            if (request.RequestUri.Scheme == Uri.UriSchemeHttps)
                request.ServerCertificateValidationCallback = ValidateRemoteCertificate;
            request.ContentType = contentType;
            request.Timeout = Timeout;
            request.AllowAutoRedirect = false;
            request.KeepAlive = true;

            Byte[] post = Encoding.UTF8.GetBytes(body);
            request.ContentLength = post.Length;
            using (Stream writeStream = request.GetRequestStream())
            {
                writeStream.Write(post, 0, post.Length);
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }

            using (response)
            using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
            {
                ReadCookies(response.Headers[ApiConstants.SET_COOKIE], creds);
                return new Reply { Status = response.StatusCode, Body = readStream.ReadToEnd(), Location = response.Headers["Location"] };
            }
        }

        /// <summary>
        /// Takes the session cookies out of the (possibly comma-joined) Set-Cookie headers.
        /// </summary>
        private static void ReadCookies(String setCookie, AuthCredential creds)
        {
            if (String.IsNullOrEmpty(setCookie))
                return;

            foreach (Match cookie in Regex.Matches(setCookie, @"(?:^|[;,])\s*([^=;,\s]+)=([^;,]*)"))
            {
                String value = cookie.Groups[2].Value.Trim();
                switch (cookie.Groups[1].Value)
                {
                    case ApiConstants.ASP_NET_SESSION_ID:
                        creds.SessionID = value;
                        break;
                    case CsrfCookie:
                        creds.CSRFToken = value;
                        break;
                    case AuthCookie:
                        creds.AuthToken = value;
                        break;
                    case ApiConstants.NSC_AAAC:
                        creds.NSC_AAAC = value;
                        break;
                    case "Path":
                    case "path":
                        creds.CookiePath = creds.CookiePath ?? value;
                        break;
                }
            }
        }

        /// <summary>
        /// Throws on an error status, with the status in the message.
        /// </summary>
        private static Reply Expect(Reply reply)
        {
            if ((Int32)reply.Status >= 400)
                throw new WebException(String.Format(ApiConstants.ERROR_MSG, (Int32)reply.Status + " " + reply.Status));

            return reply;
        }

        private static XDocument ParseXml(Reply reply)
        {
            if (String.IsNullOrWhiteSpace(reply.Body))
                throw new Exception(ApiConstants.EMPTY_RESPONSE_FROM_SERVER);

            return XDocument.Parse(reply.Body);
        }

        private static IEnumerable<XElement> Named(XContainer xml, String name)
        {
            return xml.Descendants().Where(e => e.Name.LocalName == name);
        }

        private static String Value(XContainer xml, String name)
        {
            return Named(xml, name).FirstOrDefault()?.Value;
        }

        private static String Combine(String url, String path)
        {
            return path.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? path : url.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        private static String Cookie(String name, String value)
        {
            return value == null ? null : name + "=" + value;
        }

        private static String LoginName(String domain, String user)
        {
            return String.IsNullOrEmpty(domain) ? user : domain + "\\" + user;
        }

        /// <summary>
        /// URL-encoded form body from name, value pairs.
        /// </summary>
        private static String Form(params String[] pairs)
        {
            return String.Join("&", Enumerable.Range(0, pairs.Length / 2)
                .Select(i => Uri.EscapeDataString(pairs[2 * i]) + "=" + Uri.EscapeDataString(pairs[2 * i + 1] ?? String.Empty)));
        }

        #endregion
    }
}
