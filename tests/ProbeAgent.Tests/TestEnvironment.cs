using System;
using System.IO;
using ProbeEndPoint;

namespace ProbeAgent.Tests
{
    /// <summary>
    /// Points Mono's registry at a fresh copy of stubs/registry (the keys the installer makes) and
    /// starts the service's logging, once per test run.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string RepoRoot;

        static TestEnvironment()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "ProbeAgent.slnx")))
            {
                dir = dir.Parent;
            }

            RepoRoot = dir.FullName;
            var registry = Path.Combine(Path.GetTempPath(), "probeagent-tests-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(RepoRoot, "stubs", "registry"), registry);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            LogFactory.Initialize(new Log());
        }

        /// <summary>
        /// Runs the static constructor; call it first in every test class that needs it.
        /// </summary>
        public static void Init()
        {
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }

            foreach (var sub in Directory.GetDirectories(from))
            {
                Copy(sub, Path.Combine(to, Path.GetFileName(sub)));
            }
        }
    }
}
