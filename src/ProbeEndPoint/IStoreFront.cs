/*
 * Declares an asynchronous fetch of application info from a URL using credentials and an SSL flag,
 * plus a synchronous string retrieval for one application.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ProbeEndPoint
{
    public interface IStoreFront
    {
        Task<List<ApplicationInfo>> GetResourcesFromStoreFront(string sfurl, AuthCredential creds, bool useSsl);
        string RetrieveIca(string webUrl, AuthCredential creds, ApplicationInfo appInfo);
    }
}
