/*
 * Authenticates a client against a token service, then finds the customer's resource provider and
 * reads which features are enabled for it. Auth holds the credentials, customer id and bearer
 * token. PerformAuthentication must succeed before GetFeaturesList, because
 * ResourceProviderClientHelper uses the stored token both to list resource providers and to query
 * features. The helper builds a routing URI from the agent config's region or staging setting,
 * picks a provider by name, and maps the returned feature keys to CwsFeature values through
 * CwsFeatureConfig. Static tables hold service, director and feature names, and Utility joins URIs
 * and tests whether a URL can be reached.
 */
using Obrotro.CloudServices.ServiceRuntime.ApiClient.Security;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ProbeEndPoint
{
    /// <summary>
    /// Holds credentials and results shared across the authentication and feature calls; its
    /// methods log failures raised inside their try blocks and report them as a false return.
    /// </summary>
    public class Auth
    {
        /// <summary>
        /// Backing fields for the public properties at the end of the class; the lowercase
        /// properties wrap the capitalized fields.
        /// </summary>
        private string ClientId;
        private string ClientKey;
        private string CustomerId;
        private string BearerToken;
        private string resourceLocation;
        private System.Collections.Generic.List<CwsFeature> featureList;

        /// <summary>
        /// Posts the client id and key as JSON and, on a 200 response, stores the returned token in
        /// bearerToken for later calls; it returns false and leaves the token unchanged when the
        /// request or parsing fails inside the try.
        /// </summary>
        public bool PerformAuthentication(string trustUrl)
        {
            bool success = false;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(trustUrl + customerId + "/tokens/clients"));
            request.Accept = "application/json";
            request.UserAgent = Globals.probeUserAgent;
            request.Headers.Add("Accept-Language", "en-us,en;q=0.5");
            request.Method = "POST";
            request.ContentType = "application/json; charset=UTF-8";
            string postData = this.GetPostBodyForCloudAuth();
            byte[] data = Encoding.UTF8.GetBytes(postData);
            // ContentLength is the UTF-8 byte count, not the character count, so non-ASCII
            // credentials still send the full body.
            request.ContentLength = data.Length;
            request.KeepAlive = true;
            // The body is written before the try block, so a failure to connect here reaches the
            // caller as an exception rather than a false return.
            using (var stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }

            try
            {
                // HttpWebRequest throws WebException for error statuses, and the catch below logs
                // it; a non-OK status that does come back is turned into an exception so it takes
                // the same logging path.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    string responseText = sr.ReadToEnd();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var bearertoken = DeserializeHelper.Instance.GetBearerTokenResponseResult(responseText);
                        this.bearerToken = bearertoken.token;
                        success = true;
                    }
                    else
                    {
                        throw new Exception(response.StatusCode.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in PerformAuthentication. Ex->" + ex.ToString());
            }

            return success;
        }

        /// <summary>
        /// Replaces FeatureList with the features enabled for the customer. customerId and
        /// bearerToken must already be set, since the helper's constructor queries the
        /// resource-provider list with them. Any failure, including no matching provider, is logged
        /// and yields false while FeatureList keeps its previous value.
        /// </summary>
        public bool GetFeaturesList()
        {
            bool success = false;
            try
            {
                var resourceClient = new ResourceProviderClientHelper(this);
                FeatureList = resourceClient.GetEnabledFeaturesXAXD();
                success = true;
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Exception in GetFeaturesList. Ex->" + ex.ToString());
            }

            return success;
        }

        /// <summary>
        /// Builds the JSON body by string concatenation; with clientId "abc" and clientKey "k1" the
        /// result is {"ClientId":"abc","ClientSecret":"k1"}.
        /// </summary>
        private String GetPostBodyForCloudAuth()
        {
            String postData = "";

            postData += "{\"ClientId\":\"" + this.clientId + "\",";
            postData += "\"ClientSecret\":\"" + this.clientKey + "\"}";
            return postData;
        }

        public string clientId
        {
            get { return this.ClientId; }
            set { this.ClientId = value; }
        }

        public string clientKey
        {
            get { return this.ClientKey; }
            set { this.ClientKey = value; }
        }

        public string customerId
        {
            get { return this.CustomerId; }
            set { this.CustomerId = value; }
        }

        public string bearerToken
        {
            get { return this.BearerToken; }
            set { this.BearerToken = value; }
        }

        public string ResourceLocation
        {
            get { return this.resourceLocation; }
            set { this.resourceLocation = value; }
        }

        public System.Collections.Generic.List<CwsFeature> FeatureList
        {
            get { return this.featureList; }
            set { this.featureList = value; }
        }
    }

    /// <summary>
    /// One entry of the resource-provider list; both fields are required, so an entry missing name
    /// or uri makes deserialization throw, which sends GetData down its error path.
    /// </summary>
    public class CwsResourceProviderModel
    {
        /// <summary>Gets or sets the resource provider name.</summary>
        /// <value>The resource provider name.</value>
        [JsonProperty(PropertyName = "name", Required = Required.Always)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>Gets or sets the resource provider template.</summary>
        /// <value>The resource provider template.</value>
        [JsonProperty(PropertyName = "uri", Required = Required.Always)]
        public string ResourceProviderTemplate
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Success shape of the resource-provider response; the required list makes a body without
    /// resourceProviders fail deserialization.
    /// </summary>
    public class CwsResourceProvidersModel
    {
        /// <summary>Gets or sets the resource providers.</summary>
        /// <value>The resource providers.</value>
        [JsonProperty(PropertyName = "resourceProviders", Required = Required.Always)]
        public Collection<CwsResourceProviderModel> ResourceProviders
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Error shape returned in place of the provider list; both fields may be null.
    /// </summary>
    public class CwsResourceProvidersError
    {
        /// <summary>Gets or sets the error type.</summary>
        /// <value>The error type.</value>
        [JsonProperty(PropertyName = "Type", Required = Required.AllowNull)]
        public string ErrorType
        {
            get;
            set;
        }

        /// <summary>Gets or sets the error message.</summary>
        /// <value>The error message.</value>
        [JsonProperty(PropertyName = "Message", Required = Required.AllowNull)]
        public string ErrorMessage
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Wraps the Error object; GetData reads Error.ErrorMessage from it.
    /// </summary>
    public class CwsResourceProvidersErrorModel
    {
        /// <summary>Gets or sets the error.</summary>
        /// <value>The error.</value>
        [JsonProperty(PropertyName = "Error", Required = Required.AllowNull)]
        public CwsResourceProvidersError Error
        {
            get;
            set;
        }
    }

    /// <summary>A static class to handle the CwsResourceProvidersModel deserialization.</summary>
    public static class CwsResourceProvidersModelHandler
    {
        /// <summary>Deserializes the resource providers from the server response.</summary>
        /// <param name="responseData">The response that came back from the server.</param>
        /// <returns>The CwsResourceProvidersModel retrieved from the HTTPResponse.</returns>
        /// <exception cref="System.InvalidOperationException">An error retrieved back from the server.</exception>
        public static CwsResourceProvidersModel GetData(string responseData)
        {
            // The success model is tried first; on any failure the same text is parsed again as an
            // error body, and its message is rethrown as InvalidOperationException. If the text
            // has no Error object, the second parse or the .Error access throws its own exception
            // instead.
            try
            {
                return JsonConvert.DeserializeObject<CwsResourceProvidersModel>(responseData);
            }
            catch
            {
                var errorMessage = JsonConvert.DeserializeObject<CwsResourceProvidersErrorModel>(responseData).Error.ErrorMessage;
                throw new InvalidOperationException(errorMessage);
            }
        }
    }

    /// <summary>The helper to select the resource providers based on service key(s).</summary>
    public sealed class ResourceProviderClientHelper
    {
        /// <summary>The routing uri template.</summary>
        private readonly string routingTemplate;

        /// <summary>The uri that is used to access XenApp and XenDesktop resource provider.</summary>
        private readonly Uri resourceProviderXAXDUri;

        /// <summary>The Authentication Object.</summary>
        private readonly Auth auth;

        /// <summary>Initializes a new instance of the <see cref="ResourceProviderClientHelper"/> class.</summary>
        /// <param name="auth">The authentication object.</param>
        public ResourceProviderClientHelper(Auth auth)
        {
            // Regions numbered above Region.US fill the [domain] placeholder of the production
            // template (Japan "jp", USGov "us", others "net"). US and lower regions use the
            // staging setting to pick a fixed template, falling back to production with "net".
            AgentConfigData agentConfig = ConfigManager.RetrieveConfigAgent();

            this.routingTemplate = RoutingTemplateUri.Prod;
            if (agentConfig.region > (int)Region.US)
            {
                switch (agentConfig.region)
                {
                    case (int)Region.Japan:
                        this.routingTemplate = this.routingTemplate.Replace("[domain]", "jp");
                        break;
                    case (int)Region.USGov:
                        this.routingTemplate = this.routingTemplate.Replace("[domain]", "us");
                        break;
                    default:
                        this.routingTemplate = this.routingTemplate.Replace("[domain]", "net");
                        break;
                }
            }
            else
            {
                switch (agentConfig.staging)
                {
                    case (int)Staging.xaxdsf:
                        // Staging templates still carry [service] and [customer], which
                        // GetResourceProviderXAXD fills.
                        this.routingTemplate = "https://[service].region-one.example/[customer]";
                        break;
                    case (int)Staging.stagingjp:
                        this.routingTemplate = "https://[service].region-two.example/[customer]";
                        break;
                    case (int)Staging.stagingus:
                        this.routingTemplate = "https://[service].region-three.example/[customer]";
                        break;
                    default:
                        this.routingTemplate = RoutingTemplateUri.Prod;
                        this.routingTemplate = this.routingTemplate.Replace("[domain]", "net");
                        break;
                }
            }

            // auth must be assigned before the call below, because GetResourceProviderXAXD reads
            // auth.bearerToken; that call makes a network request, so constructing the helper can
            // throw.
            this.auth = auth;
            
            this.resourceProviderXAXDUri = this.GetResourceProviderXAXD(auth.customerId);
        }

        /// <summary>Gets the enabled features.</summary>
        /// <returns>The enabled features.</returns>
        public System.Collections.Generic.List<CwsFeature> GetEnabledFeaturesXAXD()
        {
            // Returns the enabled features known to FeatureNameMap: keys are lowercased first,
            // unknown keys are skipped, and a key listed twice is added twice. An empty JSON array
            // yields an empty list.
            System.Collections.Generic.List<CwsFeature> cwsFeatures = new System.Collections.Generic.List<CwsFeature>();
            try
            {
                // SecurityProtocol is a process-wide static setting, so this also affects every
                // later HttpWebRequest in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
                var request = (HttpWebRequest)WebRequest.Create(Utility.JoinUris(this.resourceProviderXAXDUri, new Uri("features", UriKind.Relative)));
                request.Accept = "application/json, application/xml";
                request.UserAgent = Globals.probeUserAgent;
                request.ContentType = "application/json";
                // Uses the token stored by PerformAuthentication as the Authorization header
                // value.
                request.Headers.Add(HttpRequestHeader.Authorization, new CwsAuthorizationHeaderValue(auth.bearerToken, null).ToString());

                request.Method = "GET";

                using (StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    var apiKeys = JsonConvert.DeserializeObject<Collection<string>>(sr.ReadToEnd());
                    foreach (var key in apiKeys)
                    {
                        var keyLowerCase = key.ToLowerInvariant();
                        if (CwsFeatureConfig.FeatureNameMap.ContainsKey(keyLowerCase))
                        {
                            cwsFeatures.Add(CwsFeatureConfig.FeatureNameMap[keyLowerCase]);
                        }
                    }
                }
            }
            catch
            {
                // Exceptions reach the caller unchanged, and GetFeaturesList logs them.
                throw;
            }

            return cwsFeatures;
        }

        /// <summary>The internal methods to fetch the XenApp/XenDesktop resource provider.</summary>
        /// <param name="customerId">The customer Id.</param>
        /// <returns>The Uri that points the XenApp/XenDesktop resource provider.</returns>
        private Uri GetResourceProviderXAXD(string customerId)
        {
            var routingUri = new Uri(this.routingTemplate.Trim().Replace("[service]", "core").Replace("[customer]", customerId));
            var url = Utility.JoinUris(routingUri, new Uri("resourceproviders", UriKind.Relative));
            HttpUtilities httpUtilities = new HttpUtilities();
            var providers = httpUtilities.GetResourceProvidersByServiceKey(url, auth.bearerToken);
            string template = null;
            // Providers named by the three test, dev and staging-test control-plane entries take
            // precedence; the first such entry in list order wins, matched case-insensitively.
            var provider = providers.ResourceProviders.FirstOrDefault(x => x.Name.Equals(CwsServiceConfig.ServiceNameMap[CwsService.XAXDTestControlPlane1], StringComparison.OrdinalIgnoreCase) || x.Name.Equals(CwsServiceConfig.ServiceNameMap[CwsService.XAXDDevControlPlane1], StringComparison.OrdinalIgnoreCase) || x.Name.Equals(CwsServiceConfig.ServiceNameMap[CwsService.XAXDStagTestControlPlane1], StringComparison.OrdinalIgnoreCase));
            if (provider != null)
            {
                template = provider.ResourceProviderTemplate;
            }
            else
            {
                // Otherwise the entry named for CwsService.XAXD is used; if neither exists,
                // template stays null and the Uri constructor throws ArgumentNullException, so
                // constructing the helper fails.
                provider = providers.ResourceProviders.FirstOrDefault(x => x.Name.Equals(CwsServiceConfig.ServiceNameMap[CwsService.XAXD], StringComparison.OrdinalIgnoreCase));
                template = provider?.ResourceProviderTemplate;
            }

            // The provider's uri is itself a template, and its [customer] placeholder is replaced
            // with the customer id.
            return new Uri(template?.Replace("[customer]", customerId));
        }
    }

    /// <summary>The service config.</summary>
    public static class CwsServiceConfig
    {
        /// <summary>The service name map.</summary>
        public static readonly System.Collections.Generic.Dictionary<CwsService, string> ServiceNameMap = new System.Collections.Generic.Dictionary<CwsService, string>
        {
            {CwsService.XAXD, "xendesktop"},
            {CwsService.XAXDTestControlPlane1, "xaxd-testcp1"},
            {CwsService.XAXDDevControlPlane1, "xaxd-devcp1"},
            {CwsService.XAXDStagTestControlPlane1, "xaxd-xaccp1"},
            {CwsService.XM, "xenmobile"}
        };
    }

    /// <summary>
    /// Maps a service name to its director URL and to its origin. The two tables share keys, so a
    /// service added to one needs an entry in the other. Some values contain [geo] or [domain]
    /// placeholders that must be replaced before the strings are used as URIs.
    /// </summary>
    public static class MTDirectorUri
    {
        public static readonly System.Collections.Generic.Dictionary<string, string> ServiceNameMap = new System.Collections.Generic.Dictionary<string, string>
        {
            {"xendesktop", "https://director-[geo].cloud.[domain]/Director"},
            {"xaxd-stage", "https://director-[geo].alpha-env.example/Director"},
            {"xaxd-devcp1", "https://director-[geo].beta-env.example/Director"},
            {"xaxd-xaccp1", "https://director-[geo].gamma-env.example/Director"},
            {"xaxd-stage-jp", "https://director.delta-env.example/Director"},
            {"xaxd-stage-gov", "https://director.epsilon-env.example/Director"}
        };

        public static readonly System.Collections.Generic.Dictionary<string, string> ServiceNameOrigin = new System.Collections.Generic.Dictionary<string, string>
        {
            { "xendesktop", "https://xenapp.cloud.[domain]" },
            { "xaxd-stage", "https://xenapp.alpha-env.example" },
            { "xaxd-devcp1", "https://xenapp.beta-env.example" },
            { "xaxd-xaccp1", "https://xenapp.gamma-env.example" },
            { "xaxd-stage-jp", "https://xenapp.delta-env.example" },
            { "xaxd-stage-gov", "https://xenapp.epsilon-env.example" },
        };
    }

    /// <summary>The feature flag config.</summary>
    public static class CwsFeatureConfig
    {
        /// <summary>The feature flag name map.</summary>
        public static readonly System.Collections.Generic.Dictionary<CwsFeature, string> FeatureMap = new System.Collections.Generic.Dictionary<CwsFeature, string>
        {
            {CwsFeature.XenAppEssential, "expresscustomer"},
            {CwsFeature.MTAdmin, "multitenantadmin"},
            {CwsFeature.MTSite, "multitenantsite"},
            {CwsFeature.ODataCloudAuth, "odatacloudauth"},
            {CwsFeature.XDSecurityAnalyticsActions, "xdsecurityanalyticsactions"},
            {CwsFeature.ApplicationProbing, "applicationprobing"}
        };

        /// <summary>
        /// Reverse of FeatureMap, used by GetEnabledFeaturesXAXD; its keys must stay lowercase
        /// because incoming keys are lowercased before lookup, and it should list the same pairs as
        /// FeatureMap.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, CwsFeature> FeatureNameMap = new System.Collections.Generic.Dictionary<string, CwsFeature>
        {
            {"expresscustomer", CwsFeature.XenAppEssential},
            {"multitenantadmin", CwsFeature.MTAdmin},
            {"multitenantsite", CwsFeature.MTSite},
            {"odatacloudauth", CwsFeature.ODataCloudAuth},
            {"xdsecurityanalyticsactions", CwsFeature.XDSecurityAnalyticsActions},
            {"applicationprobing", CwsFeature.ApplicationProbing}
        };
    }

    /// <summary>Utility class for URI joining and cloud reachability checks.</summary>
    public static class Utility
    {
        /// <summary>Joins a base uri and relative uri to make a new Uri.</summary>
        /// <param name="baseUri">The base Uri.</param>
        /// <param name="relativeUri">The relative uri to append.</param>
        /// <returns>A new Uri.</returns>
        public static Uri JoinUris(Uri baseUri, Uri relativeUri)
        {
            if (baseUri.AbsoluteUri.EndsWith("/", StringComparison.Ordinal))
            {
                return new Uri(baseUri, relativeUri);
            }

            baseUri = new Uri(baseUri.AbsoluteUri + "/");
            return new Uri(baseUri, relativeUri);
        }

        /// <summary>
        /// Fills [domain] in Url from the region (Japan "jp", USGov "us", anything else "net") and
        /// returns whether a plain GET to it got a response. Unlike the helper's constructor, US
        /// and unknown regions both use "net" here. Any exception, including an error status that
        /// GetResponse throws, is logged and gives false.
        /// </summary>
        public static bool CheckCloudServiceRechability(string Url, int region)
        {
            bool success = true;
            String testUrl = Url;

            switch(region)
            {
                case (int)Region.Japan:
                    testUrl = testUrl.Replace("[domain]", "jp");
                    break;
                case (int)Region.USGov:
                    testUrl = testUrl.Replace("[domain]", "us");
                    break;
                default:
                    testUrl = testUrl.Replace("[domain]", "net");
                    break;
            }

            try
            {
                HttpWebResponse response = (HttpWebResponse)WebRequest.Create(new Uri(testUrl)).GetResponse();
                // Closing the response frees the connection; only reaching the server matters
                // here, not the body.
                response.Close();
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("CheckCloudServiceRechability exception -> " + ex.ToString());
                success = false;
            }

            return success;
        }
    }

	/// <summary>Http utils.</summary>
	public class HttpUtilities
    {
        /// <summary>Wrap the get resource providers method.</summary>
        /// <param name="requestUri">The request Uri endpoint.</param>
        /// <param name="bearerToken">The bearer token.</param>
        /// <returns>The CwsResourceProvidersModel of the endpoint.</returns>
        public CwsResourceProvidersModel GetResourceProvidersByServiceKey(Uri requestUri, string bearerToken)
        {
            // Sends a GET for the resource-provider list with the bearer token. Network errors
            // reach the caller, and a body that is neither a provider list nor an error body
            // surfaces through GetData's exceptions.
            var request = (HttpWebRequest)WebRequest.Create(requestUri);
            request.Accept = "application/json, application/xml";
            request.UserAgent = Globals.probeUserAgent;
            request.ContentType = "application/json";
            
            request.Headers.Add(HttpRequestHeader.Authorization, new CwsAuthorizationHeaderValue(bearerToken, null).ToString());
            request.Method = "GET";
            using (StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream()))
            {
                return CwsResourceProvidersModelHandler.GetData(sr.ReadToEnd());
            }
        }
    }


}
