// Stand-in for the cloud sign-in: the contents of its data file (cloud.json).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CloudStandIn
{
    /// <summary>
    /// The one customer the stand-in serves: its id, its geo (put into the token's "customers"
    /// claim), the features its resource provider lists, and the API clients that may sign in.
    /// </summary>
    public class CloudData
    {
        public string CustomerId { get; set; }
        public string Geo { get; set; }
        public List<string> Features { get; set; } = new List<string>();
        public List<CloudClient> Clients { get; set; } = new List<CloudClient>();

        public static CloudData Load(string path)
        {
            return JsonConvert.DeserializeObject<CloudData>(File.ReadAllText(path));
        }
    }

    public class CloudClient
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
