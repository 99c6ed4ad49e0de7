// Stand-in for the cloud sign-in and the cloud-hosted Director: command line start, CloudStandIn.exe [--hosts | port [results file]].
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DirectorStandIn;
using ProbeEndPoint;

namespace CloudStandIn
{
    public static class Program
    {
        /// <summary>
        /// Reads the agent's region and staging from the registry MONO_REGISTRY_PATH names.
        /// --hosts prints the host names the agent calls, one a line; otherwise the stand-in
        /// listens on https://HOST:port/ for each of them (port 443 by default).
        /// </summary>
        public static int Main(string[] args)
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var cloud = CloudData.Load(Path.Combine(baseDir, "cloud.json"));
            LogFactory.Initialize(new Log());
            var agent = ConfigManager.RetrieveConfigAgent();
            if (agent == null)
            {
                Console.Error.WriteLine("No agent settings: point MONO_REGISTRY_PATH at a copy of stubs/registry.");
                return 1;
            }

            var hosts = CloudHosts.Names(agent.region, agent.staging, cloud);
            if (args.Length > 0 && args[0] == "--hosts")
            {
                Console.WriteLine(string.Join(Environment.NewLine, hosts));
                return 0;
            }

            var port = args.Length > 0 ? int.Parse(args[0]) : 443;
            var resultsFile = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(baseDir, "results.jsonl"));
            var server = new CloudServer(cloud, new DirectorOperations(DirectorData.Load(Path.Combine(baseDir, "director.json")), resultsFile));
            server.Start(hosts.Select(h => "https://" + h + ":" + port + "/").ToArray());
            Console.WriteLine("Cloud stand-in on port {0} for {1}", port, string.Join(", ", hosts));
            Console.WriteLine("Store DIR in cloud mode: ClientId {0}, ClientSecret from cloud.json, CustomerId {1}", cloud.Clients[0].ClientId, cloud.CustomerId);
            Console.WriteLine("Published results: {0}", resultsFile);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
