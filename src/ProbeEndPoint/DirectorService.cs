/*
 * Signs a probe agent on to a Director web service, keeps the session cookies it returns, and
 * sends JSON POST calls for sites, app and desktop details, heartbeats, probe results and probe
 * sessions. There are two sign-on paths. LogOn scrapes hidden form fields from the logon page and
 * posts a form. LogOnCloud first resolves DirectorUri and Origin through a trust-service
 * authentication in SetDirectorUri, then posts a JSON body carrying the bearer token. Both store
 * the returned session and XSRF values in fields that SetHeaders and LogOff replay on later
 * requests. Most API calls go through GetDirectorResponse, which signs on again through the shared
 * Instance and retries once after a 401 or 500.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Security.Claims;
using System.IdentityModel.Tokens.Jwt;
using Obrotro.CloudServices.ServiceRuntime.ApiClient;
using System;
using System.IO;
using System.Net.Security;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProbeEndPoint
{
    /// <summary>
    /// Holds one sign-on session's state in instance fields, so the URL setup or sign-on must run
    /// before any API call that reads DirectorUri or the cookie fields. The constructor is public,
    /// so callers can create objects outside the shared Instance.
    /// </summary>
    public class DirectorService
    {
        #region Constants

        /// <summary>
        /// Volatile so the double-checked lock in Instance never sees a half-built object; Reset
        /// sets it back to null.
        /// </summary>
        private static volatile DirectorService _instance;

        /// <summary>
        /// ParseDirectorData looks for this text in the logon page HTML to find the hidden field
        /// that LogOn must post back.
        /// </summary>
        private const String ViewStateLocator = "id=\"__VIEWSTATE\"";
        /// <summary>
        /// Counted from the start of ViewStateLocator, not from its end, to where the field's value
        /// begins; ParseDirectorData also uses it to spot a missing locator.
        /// </summary>
        private const Int32 ViewStateOffset = 24;

        private const String EventValidationLocator = "id=\"__EVENTVALIDATION\"";
        /// <summary>
        /// Counted from the start of EventValidationLocator, the same way as ViewStateOffset.
        /// </summary>
        private const Int32 EventValidationOffset = 30;

        /// <summary>
        /// Appended to DirectorUri for the form sign-on, and also sent as the Referer header of the
        /// cloud sign-on.
        /// </summary>
        private const String LogOnPath = "/LogOn.aspx?ReturnUrl=%2fDirector&cc=true";
        private const String LogOnPathCloud = "/service.svc/cwc/LogOnCloudUser";
        private const String GetFeatureEnabledSitesPath = "/service.svc/web/GetFeatureEnabledSites";
        private const String GetConfiguredAppDetailsPath = "/service.svc/web/GetConfiguredAppDetails";
        private const String GetConfiguredDesktopDetailsPath = "/service.svc/web/GetConfiguredDesktopDetails";
        private const String GetInitializationDataPath = "/service.svc/web/GetInitializationData";
        private const String SendProbeEndpointHeartbeatPath = "/service.svc/web/SendProbeEndpointHeartbeat";
        private const String PublishProbeResultsPath = "/service.svc/web/PublishProbeResults";
        private const String GetProbeSessionPath = "/service.svc/web/GetProbeBrokerSessions";
        private const String GetProbeSessionLogoffPath = "/service.svc/web/PerformSessionControlOperationOnSessions";
        /// <summary>
        /// Sent unchanged as the uDate form field in GetPostBodyForLogOn.
        /// </summary>
        private const String timezoneOffset = "530";
        private const String LogOffPath = "/LogOff.aspx";

        #endregion

        #region Auto Properties

        /// <summary>
        /// Base address that every URL builder prefixes; SetDirectorUri overwrites it during cloud
        /// sign-on, and SetSsl reads it to decide whether to hook certificate validation.
        /// </summary>
        public String DirectorUri { get; set; }
        public String UserName { get; set; }
        public String Password { get; set; }
        public String Domain { get; set; }
        public String CustomerId { get; set; }
        public String ClientId { get; set; }
        public String SecretKey { get; set; }
        /// <summary>
        /// Compared against ProbeEndPoint.Staging members; it is only consulted when Region is
        /// below Region.US.
        /// </summary>
        public int Staging { get; set; }
        /// <summary>
        /// Compared against ProbeEndPoint.Region members; values from Region.US upward take
        /// precedence over Staging.
        /// </summary>
        public int Region { get; set; }
        /// <summary>
        /// Set by SetDirectorUri together with DirectorUri and sent as the origin member of the
        /// cloud sign-on body.
        /// </summary>
        public String Origin { get; set; }

        private Boolean IsSSL { get; set; }

        private String DirectorData { get; set; }
        private String ViewState { get; set; }
        private String EventValidation { get; set; }
        /// <summary>
        /// Taken from the CsrfToken cookie of the logon page by GetDirectorData and echoed back as
        /// a cookie in the LogOn POST.
        /// </summary>
        private String CSRF_Token { get; set; }
        private String Cookies { get; set; }
        /// <summary>
        /// Only set by the form sign-on; the cloud sign-on leaves it at its earlier value.
        /// </summary>
        private String DesktopDirectorAuth { get; set; }
        private String DesktopDirectorSession { get; set; }
        /// <summary>
        /// Sent both as the XSRF_KEY cookie and as the X-XSRF-Token header by SetHeaders.
        /// </summary>
        private String XSRF_Token { get; set; }
        /// <summary>
        /// Static, so every DirectorService object shares it and it outlives Reset; only LogOff
        /// sets it back to null.
        /// </summary>
        private static String BearerToken { get; set; }

        /// <summary>
        /// Read from the config agent once per object, in seconds; the sign-on and log-off requests
        /// multiply it by 1000 because HttpWebRequest.Timeout takes milliseconds.
        /// </summary>
        private readonly Int32 Timeout = ConfigManager.RetrieveConfigAgent().PingTimeOut;
        #endregion

        #region Public members

        public DirectorService()
        {
        }
        /// <summary>
        /// Returns the shared object, built lazily under double-checked locking. After Reset or
        /// LogOff, the next call creates a fresh object with empty session fields.
        /// </summary>
        public static DirectorService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                            _instance = new DirectorService();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Process-wide TLS validation callback. It accepts a clean certificate. It accepts a
        /// chain-only error just when the user allowed invalid certificates and the certificate
        /// whose hash was stored by an earlier call matches this one. Every call overwrites the
        /// Globals certificate flags, so they describe the most recent handshake.
        /// </summary>
        public static bool ValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            // Must be worked out before the next lines clear Globals.DirectorCertificate, because
            // acceptance depends on the certificate stored by the previous call.
            Boolean accepted = Globals.ProceedWithInvalidCertDir && Globals.DirectorCertificate != null && Globals.DirectorCertificate.GetCertHashString() == cert.GetCertHashString();
            Globals.DirectorCertificate = null;
            Globals.DirectorCertificateInsecure = false;
            Globals.DirectorCertificateInvalid = false;

            if (error == SslPolicyErrors.None)
                return true;

            // This is an equality test, so an error value that mixes the chain flag with a name
            // mismatch or a missing certificate falls through to the invalid branch below.
            if (error == SslPolicyErrors.RemoteCertificateChainErrors)
            { // Certificate was issued by an untrusted authority. Inform the user and let him decide: refused until he has accepted this certificate.
                // Stored so that a later handshake, after the user agrees, can compare hashes and
                // pass the check at the top.
                Globals.DirectorCertificate = new X509Certificate2(cert);
                Globals.DirectorCertificateInsecure = !accepted;
                return accepted;
            }

            Globals.DirectorCertificate = null;
            Globals.DirectorCertificateInsecure = false;
            Globals.DirectorCertificateInvalid = true;
            return false;
        }

        /// <summary>
        /// Cloud sign-on. SetDirectorUri authenticates with the client credentials and fills
        /// DirectorUri, Origin and BearerToken; then a JSON POST yields the session and XSRF
        /// cookies. It returns null on success or an error code string otherwise. Exceptions thrown
        /// while writing the request body are not caught here.
        /// </summary>
        public String LogOnCloud()
        {
            LogFactory.Instance.Info("DirectorService logOnCloud");

            String SetUriError = SetDirectorUri();
            if (SetUriError != null)
            {
                return SetUriError;
            }

            // Must follow SetDirectorUri, because it inspects the DirectorUri that was just
            // resolved.
            SetSsl();

            HttpWebRequest request = (HttpWebRequest)(WebRequest.Create(new Uri(GetLogOnURLCloud())));
            request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            request.UserAgent = Globals.probeUserAgent;
            request.Headers.Add("Accept-Language", "en-us,en;q=0.5");
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Headers.Add("Accept-Charset", "ISO-8859-1,utf-8;q=0.7,*;q=0.7");
            request.Headers.Add("Keep-Alive", "115");
            request.Headers.Add("Cache-Control", "no-cache");
            // XSRF_KEY is sent empty because no token exists before sign-on; the server is
            // expected to issue one in its response cookies.
            request.Headers.Add("Cookie", "CookieOk=true; XSRF_KEY=");
            // Without a CookieContainer, HttpWebRequest does not fill response.Cookies, and the
            // loop below would find no session cookies.
            request.CookieContainer = new CookieContainer();
            request.Method = "POST";
            request.ContentType = "application/json; charset=UTF-8";
            String postBody = GetPostBodyForLogOnCloud();
            Byte[] post = Encoding.UTF8.GetBytes(postBody);
            request.ContentLength = post.Length;
            request.Timeout = Timeout * 1000;
            request.Referer = GetLogOnURL();
            request.KeepAlive = true;
            // Redirects are not followed, so a 302 answer is read directly with its Set-Cookie
            // headers, and 302 counts as success just like 200.
            request.AllowAutoRedirect = false;
            request.Expect = "";
            request.ProtocolVersion = HttpVersion.Version11;

            using (Stream writeStream = request.GetRequestStream())
            {
                writeStream.Write(post, 0, post.Length);
            }

            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)(request.GetResponse());

                using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
                {
                    // This response could contain some important information. Delete it when not in use
                    String responseBody = readStream.ReadToEnd();


                    if (response.StatusCode == HttpStatusCode.Found || response.StatusCode == HttpStatusCode.OK)
                    {
                        foreach (Cookie cookie in response.Cookies)
                        {
                            switch (cookie.Name)
                            {
                                case "DESKTOPDIRECTORSESSION":
                                    DesktopDirectorSession = cookie.Value;
                                    break;
                                case "XSRF_KEY":
                                    XSRF_Token = cookie.Value;
                                    break;
                            }
                        }
                        return null;
                    }
                    else
                    {
                        return "DirectorNotRechable";
                    }
                }
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Director Cloud Logon failed. Exception: " + ex.ToString());
                return "DirectorNotRechable";
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// Form sign-on. It downloads the logon page, copies its hidden __VIEWSTATE and
        /// __EVENTVALIDATION values and any CsrfToken cookie, and posts them with the user
        /// credentials. Failure before the POST returns DirectorNotRechable; an exception during
        /// the POST's response returns DirectorAuthFailure; null means the session, XSRF and auth
        /// cookie fields were refreshed.
        /// </summary>
        public String LogOn()
        {
            LogFactory.Instance.Info("DirectorService logOn");
            try
            {
                SetSsl();
                DirectorData = GetDirectorData();
                // Both parse calls read DirectorData, so GetDirectorData must run first; a missing
                // field throws InvalidDataException, which the catch turns into
                // DirectorNotRechable.
                ViewState = ParseDirectorData(ViewStateLocator, ViewStateOffset);
                EventValidation = ParseDirectorData(EventValidationLocator, EventValidationOffset);
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err("Director Logon failed. Exception: " + exception.ToString());
                return "DirectorNotRechable";
            }
            HttpWebRequest request = (HttpWebRequest)(WebRequest.Create(new Uri(GetLogOnURL())));
            request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            request.UserAgent = Globals.probeUserAgent;
            request.Headers.Add("Accept-Language", "en-us,en;q=0.5");
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Headers.Add("Accept-Charset", "ISO-8859-1,utf-8;q=0.7,*;q=0.7");
            request.Headers.Add("Keep-Alive", "115");
            request.Headers.Add("Cache-Control", "no-cache");

            // CSRF_Token is null when the logon page set no cookies; the cookie header then leaves
            // it out.
            if (CSRF_Token != null)
            {
                request.Headers.Add("Cookie", "CookieOk=true; XSRF_KEY=;CsrfToken=" + CSRF_Token + ";");
            }
            else
            {
                request.Headers.Add("Cookie", "CookieOk=true; XSRF_KEY=;");
            }

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            String postBody = GetPostBodyForLogOn();
            Byte[] post = Encoding.UTF8.GetBytes(postBody);
            request.ContentLength = post.Length;
            request.Timeout = Timeout * 1000;
            request.Referer = GetLogOnURL();
            request.KeepAlive = true;
            request.AllowAutoRedirect = false;
            request.Expect = "";
            request.ProtocolVersion = HttpVersion.Version11;

            using (Stream writeStream = request.GetRequestStream())
            {
                writeStream.Write(post, 0, post.Length);
            }

            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)(request.GetResponse());

                using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
                {
                    // This response could contain some important information. Delete it when not in use
                    String responseBody = readStream.ReadToEnd();

                    if ((response.StatusCode == HttpStatusCode.Found) || (response.StatusCode == HttpStatusCode.OK))
                    {
                        CookieHeaderValue cookies;
                        // Replacing commas with semicolons turns several cookies folded into one
                        // Set-Cookie header into a single name=value list that CookieHeaderValue
                        // can parse. A header that still does not parse is treated as an
                        // authentication failure.
                        if (!CookieHeaderValue.TryParse(response.Headers["Set-Cookie"].Replace(',', ';').ToString(), out cookies))
                            return "DirectorAuthFailure";
                        foreach (CookieState cookie in cookies.Cookies)
                        {
                            switch (cookie.Name)
                            {
                                case "DESKTOPDIRECTORSESSION":
                                    DesktopDirectorSession = cookie.Value;
                                    break;
                                case "XSRF_KEY":
                                    XSRF_Token = cookie.Value;
                                    break;
                                case "DESKTOPDIRECTORAUTH":
                                    DesktopDirectorAuth = cookie.Value;
                                    break;
                            }
                        }

                        return null;
                    }
                    else
                    {
                        return "DirectorNotRechable";
                    }
                }
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Director Logon failed. Exception: " + ex.ToString());
                return "DirectorAuthFailure";
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }


        /// <summary>
        /// Authenticates against the trust service for the chosen region or staging environment,
        /// checks that the token names exactly one customer and that application probing is
        /// enabled, and then picks DirectorUri and Origin from the MTDirectorUri maps. It returns
        /// null on success, AppProbingNotEnabled, or CloudAuthFailure.
        /// </summary>
        private String SetDirectorUri()
        {
            Boolean authSuccess = false;
            Auth auth = null;
            CustomerItem customerItem = null;
            try
            {
                auth = new Auth { clientId = ClientId, clientKey = SecretKey, customerId = CustomerId };

                String TrustUri = TrustServiceUrl.Url;
                // A Region at or above Region.US selects the production trust host by filling its
                // [domain] placeholder. Otherwise Staging may swap in a whole staging URL; if
                // Staging matches no case, TrustUri stays as TrustServiceUrl.Url with its
                // placeholder untouched.
                if (Region >= (int)ProbeEndPoint.Region.US)
                {
                    switch (Region)
                    {
                        case (int)ProbeEndPoint.Region.Japan:
                            TrustUri = TrustUri.Replace("[domain]", "jp");
                            break;
                        case (int)ProbeEndPoint.Region.USGov:
                            TrustUri = TrustUri.Replace("[domain]", "us");
                            break;
                        default:
                            TrustUri = TrustUri.Replace("[domain]", "net");
                            break;
                    }
                }
                else
                {
                    switch (Staging)
                    {
                        case (int)ProbeEndPoint.Staging.xaxdsf:
                            TrustUri = TrustServiceUrl.StagingUrl;
                            break;
                        case (int)ProbeEndPoint.Staging.stagingjp:
                            TrustUri = TrustServiceUrl.StagingJPUrl;
                            break;
                        case (int)ProbeEndPoint.Staging.stagingus:
                            TrustUri = TrustServiceUrl.StagingGOVUrl;
                            break;
                    }
                }

                authSuccess = auth.PerformAuthentication(TrustUri);
                // The && short-circuits, so the feature list is fetched only when authentication
                // succeeded.
                authSuccess = authSuccess && auth.GetFeaturesList();

                if (authSuccess)
                {
                    var tokenHandler = new JwtSecurityTokenHandler();
                    var jwttoken = tokenHandler.ReadToken(auth.bearerToken) as JwtSecurityToken;
                    // First throws if the token has no customers claim; the catch below turns that
                    // into authSuccess = false and so CloudAuthFailure.
                    var customers = jwttoken.Claims.First(claim => claim.Type.Equals("customers", StringComparison.OrdinalIgnoreCase)).Value;
                    List<CustomerItem> customerDetails = DeserializeHelper.Instance.GetCustomerDetailsResult(customers);
                    // Zero customers or more than one both count as failure, because the code
                    // cannot choose which customer's Director to use.
                    if (customerDetails.Count == 1)
                    {
                        customerItem = customerDetails[0];
                    }
                    else
                    {
                        authSuccess = false;
                    }
                }
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err("Exception in SetDirectorObj. Ex->" + exception.ToString());
                authSuccess = false;
            }
            if (authSuccess)
            {
                if (!auth.FeatureList.Contains(CwsFeature.ApplicationProbing))
                {
                    return "AppProbingNotEnabled";
                }
                // The token is kept only after the feature check passes, so
                // GetPostBodyForLogOnCloud sends it only for customers with probing enabled.
                BearerToken = auth.bearerToken;

                // A customer without a service profile gets a Director address from its region, or
                // in staging from the staging environment; one with a profile uses that profile as
                // the map key.
                if (customerItem.ServiceProfile == null)
                {
                    if (Region >= (int)ProbeEndPoint.Region.US)
                    {
                        DirectorUri = MTDirectorUri.ServiceNameMap["xendesktop"];
                        Origin = MTDirectorUri.ServiceNameOrigin["xendesktop"];
                        switch (Region)
                        {
                            case (int)ProbeEndPoint.Region.Japan:
                                // Japan also rewrites the host word before the [domain]
                                // placeholder is filled, so the order of these Replace calls
                                // matters.
                                DirectorUri = DirectorUri.Replace("cloud", "citrixcloud");
                                Origin = Origin.Replace("cloud", "citrixcloud");
                                DirectorUri = DirectorUri.Replace("[domain]", "jp");
                                Origin = Origin.Replace("[domain]", "jp");
                                break;
                            case (int)ProbeEndPoint.Region.USGov:
                                DirectorUri = DirectorUri.Replace("[domain]", "us");
                                Origin = Origin.Replace("[domain]", "us");
                                break;
                            default:
                                DirectorUri = DirectorUri.Replace("[domain]", "com");
                                Origin = Origin.Replace("[domain]", "com");
                                break;
                        }
                    }
                    else
                    {
                        switch (Staging)
                        {
                            case (int)ProbeEndPoint.Staging.xaxdsf:
                                DirectorUri = MTDirectorUri.ServiceNameMap["xaxd-stage"];
                                Origin = MTDirectorUri.ServiceNameOrigin["xaxd-stage"];
                                break;
                            case (int)ProbeEndPoint.Staging.stagingjp:
                                DirectorUri = MTDirectorUri.ServiceNameMap["xaxd-stage-jp"];
                                Origin = MTDirectorUri.ServiceNameOrigin["xaxd-stage-jp"];
                                break;
                            case (int)ProbeEndPoint.Staging.stagingus:
                                DirectorUri = MTDirectorUri.ServiceNameMap["xaxd-stage-gov"];
                                Origin = MTDirectorUri.ServiceNameOrigin["xaxd-stage-gov"];
                                break;
                            default:
                                DirectorUri = MTDirectorUri.ServiceNameMap["xendesktop"];
                                Origin = MTDirectorUri.ServiceNameOrigin["xendesktop"];
                                DirectorUri = DirectorUri.Replace("[domain]", "com");
                                Origin = Origin.Replace("[domain]", "com");
                                break;
                        }
                    }
                }
                else
                {
                    try
                    {
                        // An unknown profile makes the dictionary indexer throw
                        // KeyNotFoundException, which is reported as CloudAuthFailure.
                        DirectorUri = MTDirectorUri.ServiceNameMap[customerItem.ServiceProfile];
                        Origin = MTDirectorUri.ServiceNameOrigin[customerItem.ServiceProfile];
                    }
                    catch (Exception exception)
                    {
                        LogFactory.Instance.Err("Unknown service profile: " + customerItem.ServiceProfile + ". Error: " + exception.ToString());
                        return "CloudAuthFailure";
                    }
                }


                // Fills the [geo] placeholder from the customer's region. Any other region removes
                // the whole "-[geo]" segment: a DirectorUri containing "-[geo]" with Geo "US"
                // loses those six characters, and a URI without the segment is left as it is.
                switch (customerItem.Geo.ToUpperInvariant())
                {
                    case "EU":
                        DirectorUri = DirectorUri.Replace("[geo]", "eu");
                        break;
                    case "APS":
                        DirectorUri = DirectorUri.Replace("[geo]", "ap-s");
                        break;
                    case "GOV":
                        DirectorUri = DirectorUri.Replace("[geo]", "us");
                        break;
                    default:
                        Int32 idx = DirectorUri.IndexOf("-[geo]");
                        DirectorUri = (idx < 0) ? DirectorUri : DirectorUri.Remove(idx, "-[geo]".Length);
                        break;
                }
            }
            else
            {
                return "CloudAuthFailure";
            }
            return null;
        }
        private String GenerateSessionId()
        {
            return "asd";
        }

        /// <summary>
        /// Builds the cloud sign-on JSON by string concatenation. It reads the static BearerToken
        /// and Origin, so SetDirectorUri must have succeeded first.
        /// </summary>
        private String GetPostBodyForLogOnCloud()
        {
            var rStr = "";
            rStr += "{\"customerId\":\"" + CustomerId + "\",";
            rStr += "\"bearerToken\":\"" + BearerToken + "\",";
            rStr += "\"sessionId\":\"" + GenerateSessionId() + "\",";
            rStr += "\"origin\":\"" + Origin + "\",";
            rStr += "\"service\":\"XAXD\"}";

            return rStr;
        }

        /// <summary>
        /// Unlike most API calls, this one does not go through GetDirectorResponse, so an expired
        /// session is not renewed here. A body reporting an unsuccessful logon becomes an "Access
        /// Denied" exception, and other HTTP errors are rethrown unchanged.
        /// </summary>
        public GetFeatureEnabledSitesResponse GetFeatureEnabledSites()
        {
            LogFactory.Instance.Info("Calling Director API: GetFeatureEnabledSites()");
            HttpWebRequest request = SetHeaders(GetFeatureEnabledSitesURL(), "");

            GetFeatureEnabledSitesResponse response = null;
            try
            {
                using (StreamReader readStream = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()))
                {
                    string resultAsString = readStream.ReadToEnd();
                    response = DeserializeHelper.Instance.GetFeatureEnabledSitesResult(resultAsString);
                }
            }
            catch (WebException exception) when (exception.Response != null)
            {
                using (WebResponse webResponse = exception.Response)
                {
                    String xmlError = null;

                    using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                    {
                        xmlError = sr.ReadToEnd();
                    }
                    if (xmlError.Contains("Your logon attempt was unsuccessful"))
                    {
                        throw new Exception("Access Denied");
                    }
                }
                throw;
            }

            return response;
        }

        /// <summary>
        /// Sends a JSON POST and returns the raw response body. A 500 or 401 is taken to mean the
        /// session expired: the method signs on again and retries once. Any other error, or a
        /// failure of the retry, reaches the caller.
        /// </summary>
        public string GetDirectorResponse(string url, string postData)
        {
            /// This function is used to handle expired sessions 
            /// and also to exeucte requests when the session is valid/alive
            LogFactory.Instance.Debug("Entering GetDirectorResponse function");
            HttpWebRequest request = SetHeaders(url, postData);

            HttpWebResponse response = null;
            try
            {
                LogFactory.Instance.Debug("Entering first try block");
                /// Execute the request
                response = (HttpWebResponse)request.GetResponse();
                using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
                {
                    return readStream.ReadToEnd();
                }
            }
            catch (WebException exception)
            {
                /// If the Status Code is 500 or 401, we'll assume it's an invalid session.
                /// Relogon to director and retry the request.
                HttpStatusCode? errRes = (exception.Response as HttpWebResponse)?.StatusCode;
                // The status is null when the exception carries no HTTP response, so transport
                // failures take the rethrow branch.
                if ((errRes == System.Net.HttpStatusCode.InternalServerError) || (errRes == System.Net.HttpStatusCode.Unauthorized))
                {
                    HttpWebResponse response1 = null;

                    try
                    {
                        LogFactory.Instance.Info("Director session is invalid. Logging in to director.");
                        String logOnError;
                        // A configured Director Url selects the form sign-on; without one, the
                        // cloud sign-on through the trust service is used. Both run on the shared
                        // Instance.
                        if (ConfigManager.RetrieveConfigDir().Url != null)
                        {
                            logOnError = Instance.LogOn();
                        }
                        else
                        {
                            logOnError = Instance.LogOnCloud();
                        }
                        // A sign-on error code is wrapped in a plain Exception carrying that code
                        // as its message, so the caller sees why the retry could not happen.
                        if (logOnError != null)
                            throw new Exception(logOnError);
                        // The request is rebuilt because SetHeaders has already written the body
                        // to the old request, and the rebuild picks up the cookie values the new
                        // sign-on stored.
                        request = SetHeaders(url, postData);
                        response1 = (HttpWebResponse)(request.GetResponse());
                        using (StreamReader readStream1 = new StreamReader(response1.GetResponseStream()))
                        {
                            return readStream1.ReadToEnd();
                        }
                    }
                    catch (WebException retryException)
                    {
                        throw retryException;
                    }
                    finally
                    {
                        if (response1 != null)
                            response1.Close();
                    }
                }
                else
                {
                    throw exception;
                }
            }
            catch
            {
                throw;

            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// Posts the caller's JSON unchanged and deserializes the reply; errors are logged and
        /// rethrown, and session expiry is handled inside GetDirectorResponse.
        /// </summary>
        public GetConfiguredAppDetailsResponse GetConfiguredAppDetails(string postData)
        {
            LogFactory.Instance.Info("Calling Director API: GetConfiguredAppDetails()");
            try
            {
                string resultAsString = this.GetDirectorResponse(GetConfiguredAppDetailsURL(), postData);
                return DeserializeHelper.Instance.GetConfiguredAppDetailsResult(resultAsString);
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err(exception.ToString());
                throw;
            }
        }

        public GetConfiguredDesktopDetailsResponse GetConfiguredDesktopDetails(string postData)
        {
            LogFactory.Instance.Info("Calling Director API: GetConfiguredDesktopDetails()");
            try
            {
                string resultAsString = this.GetDirectorResponse(GetConfiguredDesktopDetailsURL(), postData);
                return DeserializeHelper.Instance.GetConfiguredDesktopDetailsResult(resultAsString);
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches the initialization data and reports whether the site whose Id equals siteId has
        /// DesktopProbing turned on. A failed request or unparsable JSON is rethrown. A missing
        /// site, a missing flag, or any error while walking the JSON returns false.
        /// </summary>
        public bool GetDesktopProbingFeatureToggle(string siteId)
        {
            LogFactory.Instance.Info("Calling Director API: GetInitializationData()");
            dynamic getInitializationDataResult;
            bool desktopProbingFeatureToggle = false;
            try
            {
                var response = this.GetDirectorResponse(GetInitializationDataURL(), "");
                desktopProbingFeatureToggle = false;
                getInitializationDataResult = JObject.Parse(response);
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err(exception.ToString());
                throw;
            }

            try
            {
                JArray sitesData = getInitializationDataResult.SelectToken("GetInitializationDataResult").SelectToken("Sites");

                // The loop stops at the first site with a matching Id, whichever way its flag is
                // set; later sites with the same Id are never looked at.
                foreach (JObject site in sitesData)
                {
                    if (site.SelectToken("Id").Value<string>() == siteId)
                    {
                        JToken data = site.SelectToken("FeatureToggleData").SelectToken("DesktopProbing");
                        // A missing DesktopProbing token counts as off rather than as an error.
                        if (data != null && data.Value<bool>())
                        {
                            desktopProbingFeatureToggle = true;
                            break;
                        }
                        else
                        {
                            desktopProbingFeatureToggle = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in GetDesktopProbingFeatureToggle. Ex -> " + ex.ToString());
                desktopProbingFeatureToggle = false;
            }
            return desktopProbingFeatureToggle;
        }

        public SendProbeEndpointHeartbeatResponse SendProbeEndpointHeartbeat(string postData)
        {
            LogFactory.Instance.Info("Calling Director API: SendProbeEndpointHeartbeat()");
            try
            {
                string resultAsString = this.GetDirectorResponse(SendProbeEndpointHeartbeatURL(), postData);
                return DeserializeHelper.Instance.SendProbeEndpointHeartbeatResult(resultAsString);
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The serializer builds the request body from the item; the raw response string is
        /// returned without being deserialized.
        /// </summary>
        public string PublishProbeResults(PublishProbeItem publishProbeItem)
        {
            LogFactory.Instance.Info("Calling Director API: PublishProbeResults()");
            try
            {
                string request = SerializeHelper.Instance.GetPublishProbeResultsRequest(publishProbeItem);
                string response = this.GetDirectorResponse(PublishProbeResultsURL(), request);
                LogFactory.Instance.Info("Done executing the request");
                return response;
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err(exception.ToString());
                throw;
            }
        }
        /// <summary>
        /// Posts directly without the sign-on retry, so an expired session surfaces as a
        /// WebException. Only WebExceptions are logged; serializer or deserializer errors reach the
        /// caller without being logged.
        /// </summary>
        public GetProbeSessionResponse GetProbeSession(ProbeSessionItem probeSessionItem)
        {
            LogFactory.Instance.Info("Calling Director API: GetProbeSession()");
            HttpWebResponse response = null;

            try
            {
                String request = SerializeHelper.Instance.GetProbeSessionRequest(probeSessionItem);
                HttpWebRequest webrequest = SetHeaders(GetProbeSessionURL(), request);

                response = (HttpWebResponse)webrequest.GetResponse();
                using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
                {
                    String probeResult = readStream.ReadToEnd();
                    GetProbeSessionResponse probeSessionResponse = DeserializeHelper.Instance.GetProbeSessionResult(probeResult);
                    LogFactory.Instance.Info("Done executing the request");
                    return probeSessionResponse;
                }
            }
            catch (WebException exception)
            {
                LogFactory.Instance.Err(exception.ToString());
                throw exception;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// Like GetProbeSession, it bypasses GetDirectorResponse and returns the raw response body.
        /// </summary>
        public string ProbeLogoff(ProbeLogoffItem probeLogoffItem)
        {
            LogFactory.Instance.Info("Calling Director API: ProbeSessionLogOff()");
            HttpWebResponse response = null;

            try
            {
                String request = SerializeHelper.Instance.GetProbeSessionLogoffRequest(probeLogoffItem);
                HttpWebRequest webrequest = SetHeaders(GetProbeSessionLogoffURL(), request);

                response = (HttpWebResponse)webrequest.GetResponse();
                using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
                {
                    String logoffResult = readStream.ReadToEnd();

                    LogFactory.Instance.Info("Done executing the request");
                    return logoffResult;
                }
            }
            catch (WebException exception)
            {
                LogFactory.Instance.Err(exception.ToString());
                throw exception;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// Ends the server session with a GET that replays all three session cookies. On success it
        /// clears the static bearer token and drops the shared Instance, so the next caller starts
        /// from an empty object. On failure it logs and rethrows, leaving the session state as it
        /// was.
        /// </summary>
        public void LogOff()
        {
            LogFactory.Instance.Info("DirectorService logOff");

            HttpWebRequest request = (HttpWebRequest)(WebRequest.Create(new Uri(GetLogOffURL())));
            request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            request.UserAgent = Globals.probeUserAgent;
            request.Headers.Add("Accept-Language", "en-us,en;q=0.5");
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Headers.Add("Accept-Charset", "ISO-8859-1,utf-8;q=0.7,*;q=0.7");

            request.Headers.Add("Cookie", "CookieOk=true;XSRF_KEY=" + XSRF_Token + ";DESKTOPDIRECTORSESSION=" + DesktopDirectorSession + ";DESKTOPDIRECTORAUTH=" + DesktopDirectorAuth);
            request.Method = "GET";
            request.Timeout = Timeout * 1000;
            request.KeepAlive = true;
            // Redirects are followed here, so the final page after log-off is what gets read.
            request.AllowAutoRedirect = true;
            request.Expect = "";
            request.ProtocolVersion = HttpVersion.Version11;

            try
            {
                using (StreamReader readStream = new StreamReader(((HttpWebResponse)(request.GetResponse())).GetResponseStream()))
                {
                    // This response could contain some important information. Delete it when not in use
                    String responseBody = readStream.ReadToEnd();
                    BearerToken = null;
                    // Reset clears only the static reference; this object keeps its cookie fields
                    // until it is discarded.
                    if (_instance != null)
                        _instance.Reset();
                    LogFactory.Instance.Info("Finished Logoff Director");
                }
            }
            catch (Exception exception)
            {
                LogFactory.Instance.Err("Director Logoff failed. Exception: " + exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// All URL builders in this group just prefix DirectorUri, so they produce a usable address
        /// only after DirectorUri is set.
        /// </summary>
        private String GetFeatureEnabledSitesURL()
        {
            return DirectorUri + GetFeatureEnabledSitesPath;
        }

        private String GetConfiguredAppDetailsURL()
        {
            return DirectorUri + GetConfiguredAppDetailsPath;
        }

        private String GetConfiguredDesktopDetailsURL()
        {
            return DirectorUri + GetConfiguredDesktopDetailsPath;
        }

        private String GetInitializationDataURL()
        {
            return DirectorUri + GetInitializationDataPath;
        }

        private String SendProbeEndpointHeartbeatURL()
        {
            return DirectorUri + SendProbeEndpointHeartbeatPath;
        }

        private String PublishProbeResultsURL()
        {
            return DirectorUri+ PublishProbeResultsPath;
        }

        private String GetProbeSessionURL()
        {
            return DirectorUri + GetProbeSessionPath;
        }

        private String GetProbeSessionLogoffURL()
        {
            return DirectorUri + GetProbeSessionLogoffPath;
        }

        /// <summary>
        /// Guards both the lazy creation in Instance and Reset, so the two never interleave.
        /// </summary>
        private static readonly object _singletonLock = new object();

        #endregion

        #region Private members

        /// <summary>
        /// Builds the form body in the field order shown. Every value is URL-encoded, and
        /// pageAnchor is sent empty. A null field such as Domain is encoded as an empty value.
        /// </summary>
        private String GetPostBodyForLogOn()
        {
            return ("__VIEWSTATE=" + WebUtility.UrlEncode(ViewState))
                + ("&__EVENTVALIDATION=" + WebUtility.UrlEncode(EventValidation))
                + ("&UserName=" + WebUtility.UrlEncode(UserName))
                + ("&uDate=" + WebUtility.UrlEncode(timezoneOffset))
                + ("&pageAnchor=")
                + ("&Password=" + WebUtility.UrlEncode(Password))
                + ("&Domain=" + WebUtility.UrlEncode(Domain))
                + ("&Submit=" + WebUtility.UrlEncode("Log On"));
        }

        /// <summary>
        /// Downloads the page at DirectorUri with a GET, stores any CsrfToken cookie, and returns
        /// the body decoded as UTF-8 for ParseDirectorData.
        /// </summary>
        private String GetDirectorData()
        {
            WebClient client = new WebClient();
            Byte[] response = client.DownloadData(DirectorUri);

            // Cookies has CSRF_TOKEN value
            WebHeaderCollection headers = client.ResponseHeaders;
            // Cleared first so that a page without Set-Cookie leaves no token from an earlier
            // sign-on.
            CSRF_Token = null;
            for (int j = 0; j < headers.Count; j++)
            {
                if (headers.GetKey(j) == "Set-Cookie")
                {
                    // All Set-Cookie values are joined and split on ';'. Only pieces with exactly
                    // one '=' are kept, so "CsrfToken=abc;HttpOnly" yields the single entry
                    // CsrfToken → abc.
                    var parts = String.Join(";", headers.GetValues("Set-Cookie")).Split(new char[] { ';' });
                    var cookieList = new Dictionary<String, String>();
                    foreach (string part in parts) {
                        var pair = part.Split(new char[] {'='});
                        if(pair.Length == 2)
                            cookieList[pair[0]] = pair[1];
                    }
                    // Throws KeyNotFoundException if cookies were set but none is named CsrfToken;
                    // LogOn catches it and returns DirectorNotRechable.
                    CSRF_Token = cookieList["CsrfToken"];
                }
            }

            String data = Encoding.UTF8.GetString(response);
            client.Dispose();

            return data;
        }

        /// <summary>
        /// Returns the text from offset characters after the start of locator up to the next double
        /// quote.
        /// </summary>
        private String ParseDirectorData(String locator, Int32 offset)
        {
            Int32 start = DirectorData.IndexOf(locator, 0) + offset;
            // IndexOf returns -1 on a miss, so start equals offset - 1. With the view-state
            // offset, -1 + 24 = 23, which is below 24 and triggers the throw; any real match gives
            // start >= offset.
            if (start < offset)
                throw new InvalidDataException("The logon page has no " + locator);
            Int32 end = DirectorData.IndexOf("\"", start);

            return DirectorData.Substring(start, end - start);
        }

        /// <summary>
        /// Decides HTTPS by looking for "https:" anywhere in DirectorUri, ignoring case. Only then
        /// does it hook ValidateRemoteCertificate.
        /// </summary>
        private void SetSsl()
        {
            if (DirectorUri.ToLowerInvariant().IndexOf("https:") != -1)
            {
                IsSSL = true;
                // Removing before adding keeps exactly one copy of the handler on the process-wide
                // callback, however often sign-on runs.
                ServicePointManager.ServerCertificateValidationCallback -= ValidateRemoteCertificate;
                ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;
            }
            else
            {
                IsSSL = false;
            }
        }

        private String GetLogOnURL()
        {
            return DirectorUri + LogOnPath;
        }

        private String GetLogOnURLCloud()
        {
            return DirectorUri + LogOnPathCloud;
        }

        private String GetLogOffURL()
        {
            return DirectorUri + LogOffPath;
        }

        /// <summary>
        /// Initializes the common headers and cookies required on a website http request.
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="postData">Request body</param>
        /// <returns>HttpWebRequest</returns>
        private HttpWebRequest SetHeaders(String url, String postData)
        {
            HttpWebRequest request = (HttpWebRequest)(WebRequest.Create(new Uri(url)));
            request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            request.UserAgent = Globals.probeUserAgent;
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Headers.Add("Accept-Language", "en-us,en;q=0.5");
            request.Headers.Add("Accept-Charset", "ISO-8859-1,utf-8;q=0.7,*;q=0.7");
            request.Headers.Add("Keep-Alive", "115");
            request.Headers.Add("Cache-Control", "no-cache");
            request.Method = "POST";
            request.ContentType = "application/json; charset=UTF-8";
            Byte[] post = Encoding.UTF8.GetBytes(postData);
            request.ContentLength = post.Length;
            request.Timeout = 30 * 1000;
            request.KeepAlive = true;
            request.AllowAutoRedirect = false;
            request.Expect = "";
            request.ProtocolVersion = HttpVersion.Version11;
            request.Referer = url;
            // Null cookie fields concatenate as empty strings, so a request sent before sign-on
            // still goes out, with empty cookie values.
            request.Headers.Add("Cookie", "XSRF_KEY=" + XSRF_Token + ";DESKTOPDIRECTORSESSION=" + DesktopDirectorSession + ";DESKTOPDIRECTORAUTH=" + DesktopDirectorAuth);
            request.Headers.Add("X-XSRF-Token", XSRF_Token);

            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(post, 0, post.Length);
                return (request);
            }
        }

        /// <summary>
        /// Adds the milliseconds as ticks to the Unix epoch in UTC. For example, 1500 ms becomes
        /// 15,000,000 ticks, which is 1.5 seconds after the epoch.
        /// </summary>
        private static DateTime ConvertEpochMillisecondsToDateTime(long milliseconds)
        {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.Add(new TimeSpan(ticks: milliseconds * TimeSpan.TicksPerMillisecond));
        }



        #endregion
        /// <summary>
        /// Drops the shared reference under the singleton lock. Objects already held elsewhere keep
        /// working, and the static BearerToken is not touched.
        /// </summary>
        public void Reset()
        {
            lock (_singletonLock)
            {
                _instance = null;
            }
        }
    }
}
