// Stand-in for the Director monitoring server: command line start, DirectorStandIn.exe [port] [results file].
using System;
using System.IO;
using System.Threading;

namespace DirectorStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var port = args.Length > 0 ? int.Parse(args[0]) : 8091;
            var resultsFile = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(baseDir, "results.jsonl"));
            var data = DirectorData.Load(Path.Combine(baseDir, "director.json"));

            var server = new DirectorServer(new DirectorOperations(data, resultsFile));
            server.Start("http://127.0.0.1:" + port + "/");
            Console.WriteLine("Director stand-in on http://127.0.0.1:{0}/ (store DIR Url http://127.0.0.1:{0}/Director)", port);
            Console.WriteLine("Published results: {0} and http://127.0.0.1:{1}/results", resultsFile, port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
