// Stand-in for the maker's cloud API client library (not to be had): only what CwsAPI.cs calls.
namespace Obrotro.CloudServices.ServiceRuntime.ApiClient.Security
{
    /// <summary>
    /// The Authorization header value for a call to a cloud service: the bearer token and, when
    /// given, the service key.
    /// </summary>
    public class CwsAuthorizationHeaderValue
    {
        private readonly string bearerToken;
        private readonly string serviceKey;

        public CwsAuthorizationHeaderValue(string bearerToken, string serviceKey)
        {
            this.bearerToken = bearerToken;
            this.serviceKey = serviceKey;
        }

        public override string ToString()
        {
            return "Bearer " + bearerToken + (serviceKey == null ? "" : ", service=" + serviceKey);
        }
    }
}
