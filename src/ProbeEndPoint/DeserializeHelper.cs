/*
 * Turns JSON strings into typed objects through one lazily created shared instance. Each method
 * builds a new JavaScriptSerializer and deserializes into its target type. On any exception it
 * logs the full exception text and returns null instead of throwing, so every caller must test the
 * result for null. The token response type at the end binds through public lower-case properties
 * backed by private fields.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace ProbeEndPoint
{
    public class DeserializeHelper
    {
        /// <summary>
        /// Every thread locks on this one static object, so only one of them can create _instance.
        /// </summary>
        private static readonly Object _singletonLock = new Object();

        /// <summary>
        /// volatile stops a thread that reads _instance outside the lock from seeing a stale null
        /// or an object that is only partly published.
        /// </summary>
        private static volatile DeserializeHelper _instance;

        public static DeserializeHelper Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists.
                // The inner test stops a thread that waited on the lock from building a second
                // instance.
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new DeserializeHelper();
                        }
                    }
                }

                return _instance;
            }
        }


        /// <summary>
        /// Routine to deserialize GetBearerTokenResponse
        /// </summary>
        public GetBearerTokenResponse GetBearerTokenResponseResult(string response)
        {
            GetBearerTokenResponse result = null;

            try
            {
                // Malformed JSON throws here, and the catch below turns that into a logged error
                // and a null return.
                result = new JavaScriptSerializer().Deserialize<GetBearerTokenResponse>(response);
            }
            catch(Exception e)
            {
                // e.ToString() writes the exception type, message and stack trace, not just the
                // message.
                LogFactory.Instance.Err("Exception in Deserialize GetBearerTokenResponse: " + e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Routine to deserialize GetFeatureEnabledSitesResult
        /// </summary>
        public GetFeatureEnabledSitesResponse GetFeatureEnabledSitesResult(string response)
        {
            GetFeatureEnabledSitesResponse result = null;

            try
            {
                // The site list sits two levels deep, at GetFeatureEnabledSitesResult.Sites. A
                // successful parse can still leave either level null, so callers check both.
                result = new JavaScriptSerializer().Deserialize<GetFeatureEnabledSitesResponse>(response);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetFeatureEnabledSitesResult: " + e.ToString());
            }

            return result;
        }

        public GetConfiguredAppDetailsResponse GetConfiguredAppDetailsResult(string response)
        {
            GetConfiguredAppDetailsResponse result = null;

            try
            {
                // The JSON needs a top-level GetConfiguredAppDetailsResult key holding an array.
                // If the key is missing, the call returns an object whose list is null rather than
                // null itself.
                result = new JavaScriptSerializer().Deserialize<GetConfiguredAppDetailsResponse>(response);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetConfiguredAppDetailsResult: " + e.ToString());
            }

            return result;
        }

        public GetConfiguredDesktopDetailsResponse GetConfiguredDesktopDetailsResult(string response)
        {
            GetConfiguredDesktopDetailsResponse result = null;

            try
            {
                // Same shape as the app variant. Here the list lives under
                // GetConfiguredDesktopDetailsResult and holds DesktopConfigItem entries.
                result = new JavaScriptSerializer().Deserialize<GetConfiguredDesktopDetailsResponse>(response);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetConfiguredDesktopDetailsResult: " + e.ToString());
            }

            return result;
        }
        public SendProbeEndpointHeartbeatResponse SendProbeEndpointHeartbeatResult(string response)
        {
            SendProbeEndpointHeartbeatResponse result = null;

            try
            {
                // The response carries one integer. If its key is absent the value stays 0, and a
                // caller cannot tell that apart from a real 0.
                result = new JavaScriptSerializer().Deserialize<SendProbeEndpointHeartbeatResponse>(response);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize SendProbeEndpointHeartbeatResult: " + e.ToString());
            }

            return result;
        }

        public ConfigData GetConfigDataSF(string request)
        {
            ConfigData result = null;

            try
            {
                // GetConfigDataSF and GetConfigDataDir differ only in target type. The Director
                // variant also fills Domain, SiteName and the client and customer identifiers from
                // the same JSON.
                result = new JavaScriptSerializer().Deserialize<ConfigData>(request);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetConfigDataSF: " + e.ToString());
            }

            return result;
        }

        public DirectorConfigData GetConfigDataDir(string request)
        {
            DirectorConfigData result = null;

            try
            {
                result = new JavaScriptSerializer().Deserialize<DirectorConfigData>(request);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetConfigDataDir: " + e.ToString());
            }

            return result;
        }

        public AgentConfigData GetConfigDataAgent(string request)
        {
            AgentConfigData result = null;
            try
            {
                // If this fails, the result is null, not an AgentConfigData carrying its 90 and 60
                // timeout defaults.
                result = new JavaScriptSerializer().Deserialize<AgentConfigData>(request);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetConfigDataAgent: " + e.ToString());
            }

            return result;
        }

        public AllConfigData GetAllConfigData(string request)
        {
            AllConfigData result = null;
            try
            {
                result = new JavaScriptSerializer().Deserialize<AllConfigData>(request);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetAllConfigData: " + e.ToString());
            }

            return result;
        }

        public GetProbeSessionResponse GetProbeSessionResult(string response)
        {
            GetProbeSessionResponse result = null;

            try
            {
                // The expected object has a GetProbeBrokerSessionsResult key whose value holds the
                // session strings.
                result = new JavaScriptSerializer().Deserialize<GetProbeSessionResponse>(response);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetProbeSessionResult: " + e.ToString());
            }

            return result;
        }

        public List<CustomerItem> GetCustomerDetailsResult(string response)
        {
            List<CustomerItem> result = null;

            try
            {
                // Unlike the other methods, the expected top-level JSON here is an array. For
                // example, an array with two customer objects gives a list of two CustomerItem
                // entries.
                result = new JavaScriptSerializer().Deserialize<List<CustomerItem>>(response);
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Exception in Deserialize GetCustomerDetailsResult: " + e.ToString());
            }

            return result;
        }

    }

    public class GetBearerTokenResponse
    {
        int ExpiresIn;
        string Locale;
        string OpenIdToken;
        string Principal;
        string Subject;
        string Token;


        /// <summary>
        /// The serializer sees only these public properties. Each setter writes through to the
        /// private capitalised field of the same name, and nothing but the matching getter reads
        /// that field.
        /// </summary>
        public int expiresIn { get { return ExpiresIn; } set { ExpiresIn = value; } }
        public string locale { get { return Locale; } set { Locale = value; } }
        public string openIdToken { get { return OpenIdToken; } set { OpenIdToken = value; } }
        public string principal { get { return Principal; } set { Principal = value; } }
        public string subject { get { return Subject; } set { Subject = value; } }
        public string token { get { return Token; } set { Token = value; } }
    }
}
