// Stand-in for the cloud sign-in: the host names ProbeEndPoint calls in cloud mode, from its own constants.
using System;
using System.Linq;
using ProbeEndPoint;

namespace CloudStandIn
{
    public static class CloudHosts
    {
        /// <summary>
        /// Trust service, resource providers and cloud Director for the agent's region and staging
        /// and the customer's geo, with the replacements DirectorService.SetDirectorUri and
        /// ResourceProviderClientHelper make. Only region 1 (staging 0) and region 3 are served.
        /// </summary>
        public static string[] Names(int region, int staging, CloudData cloud)
        {
            if (!(region == (int)Region.US && staging == 0) && region != (int)Region.USGov)
                throw new NotSupportedException("The stand-in serves region 1 with staging 0, or region 3; the agent has region " + region + ", staging " + staging);
            var api = region == (int)Region.USGov ? "us" : "net";
            var trust = TrustServiceUrl.Url.Replace("[domain]", api);
            var core = RoutingTemplateUri.Prod.Replace("[service]", "core").Replace("[domain]", api).Replace("[customer]", cloud.CustomerId);
            var director = MTDirectorUri.ServiceNameMap[CwsServiceConfig.ServiceNameMap[CwsService.XAXD]].Replace("[domain]", region == (int)Region.USGov ? "us" : "com");
            switch ((cloud.Geo ?? "").ToUpperInvariant())
            {
                case "EU": director = director.Replace("[geo]", "eu"); break;
                case "APS": director = director.Replace("[geo]", "ap-s"); break;
                case "GOV": director = director.Replace("[geo]", "us"); break;
                default: director = director.Replace("-[geo]", ""); break;
            }
            return new[] { trust, core, director }.Select(u => new Uri(u).Host).ToArray();
        }
    }
}
