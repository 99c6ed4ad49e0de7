/*
 * Drives the agent's configuration pipe end to end. Each test connects a named pipe client, sends
 * one line whose first character selects the request and whose rest is JSON, and reads one answer
 * line. Request 0 reads every stored section, 1 stores sfConfigData, 2 stores dirConfigData and 3
 * stores agent settings; the store requests answer "True". The tests then read the settings back,
 * and one inspects the registry to check that a password is not kept in plain text.
 */
using System.IO;
using System.IO.Pipes;
using Microsoft.Win32;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Service
{
    /// <summary>
    /// The configuration pipe as the wizard uses it: one line in, one line out.
    /// </summary>
    public class ListenerTests
    {
        public ListenerTests()
        {
            TestEnvironment.Init();
            // The listener must be running before any test connects; otherwise Connect waits out
            // its 30 second timeout.
            Listener.Instance.StartWorker();
        }

        /// <summary>
        /// Sends one request line the way the wizard does and returns the answer line.
        /// </summary>
        public static string Send(string line)
        {
            using (var client = new NamedPipeClientStream(".", "2a70ffbe-3280-46e4-8e4e-5bf2feff4373", PipeDirection.InOut, PipeOptions.None))
            {
                // Connect waits up to 30 seconds for the server end, so a listener that is not
                // accepting shows up as a TimeoutException.
                client.Connect(30000);
                // The writer is flushed but not disposed, because disposing a StreamWriter closes
                // the underlying pipe before the reply can be read.
                var writer = new StreamWriter(client);
                writer.WriteLine(line);
                writer.Flush();
                // ReadLine returns null if the server closes the pipe without answering.
                return new StreamReader(client).ReadLine();
            }
        }

        private static AllConfigData Read()
        {
            // Request code 0 with an empty JSON object asks for all stored sections at once.
            return DeserializeHelper.Instance.GetAllConfigData(Send("0{}"));
        }

        /// <summary>
        /// A client that leaves without a line, or sends an empty one, gets no answer; the pipe
        /// still answers the next one.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void PipeListensAgainAfterARequestWithoutALine(string line)
        {
            // This client either disconnects without writing or sends a blank line, and is then
            // disposed, so the server sees the pipe end with no usable request.
            using (var client = new NamedPipeClientStream(".", "2a70ffbe-3280-46e4-8e4e-5bf2feff4373", PipeDirection.InOut, PipeOptions.None))
            {
                client.Connect(30000);
                if (line != null)
                {
                    var writer = new StreamWriter(client);
                    writer.WriteLine(line);
                    writer.Flush();
                }
            }

            AllConfigData answer = null;
            // The read runs on a background thread, so a listener that never returns to listening
            // fails the Join after 10 seconds instead of hanging the test run.
            var reader = new System.Threading.Thread(() => answer = Read()) { IsBackground = true };
            reader.Start();
            Assert.True(reader.Join(10000));
            // A non-null agent section shows that the follow-up request got a full answer.
            Assert.NotNull(answer.agentConfigData);
        }

        [Fact]
        public void ReadWithNothingStoredGivesOnlyTheAgentDefaults()
        {
            foreach (var name in new[] { "SF", "DIR" })
            {
                // Values are cleared in the 64-bit registry view so that the read below finds both
                // sections empty. The subkeys must already exist, because OpenSubKey returns null
                // for a missing key.
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Obrotro\ProbeAgent\" + name, true))
                {
                    foreach (var value in key.GetValueNames())
                    {
                        key.DeleteValue(value);
                    }
                }
            }

            var config = Read();
            // With no stored values both sections come back null, and the agent section falls back
            // to its defaults, Id -1 and SFTimeOut 90.
            Assert.Null(config.sfConfigData);
            Assert.Null(config.dirConfigData);
            Assert.Equal(-1, config.agentConfigData.Id);
            Assert.Equal(90, config.agentConfigData.SFTimeOut);
        }

        [Fact]
        public void StoreSettingsAreReadBackWithThePasswordDecrypted()
        {
            // The backslash is escaped twice, once for C# and once for JSON, so the stored user
            // name holds a single backslash.
            Assert.Equal("True", Send("1{\"Url\":\"http://127.0.0.1:1/Obrotro/Store/\",\"UserName\":\"CORP\\\\alice\",\"Password\":\"secret 1\",\"StorefrontSiteAggregation\":1,\"AuthenticationMode\":2,\"MFARegistrationKey\":\"key-7\"}"));

            var sf = Read().sfConfigData;
            Assert.Equal("http://127.0.0.1:1/Obrotro/Store/", sf.Url);
            Assert.Equal("CORP\\alice", sf.UserName);
            Assert.Equal("secret 1", sf.Password);
            Assert.Equal(1, sf.StorefrontSiteAggregation);
            Assert.Equal(2, sf.AuthenticationMode);
            Assert.Equal("key-7", sf.MFARegistrationKey);
            // The raw registry value param3 must differ from the plain password, even though the
            // read above returned it decrypted.
            Assert.NotEqual("secret 1", System.Text.Encoding.UTF8.GetString(ConfigManager.ReadFromRegistry(@"SOFTWARE\Obrotro\ProbeAgent\SF")["param3"]));
        }

        [Fact]
        public void DirectorSettingsAreReadBackAndUnsetOnesAreNull()
        {
            Assert.Equal("True", Send("2{\"Url\":\"http://127.0.0.1:1/Director/\",\"UserName\":\"admin\",\"Password\":\"dir pw\",\"Domain\":\"CORP\",\"SiteName\":\"Site 1\",\"SiteId\":\"s-1\"}"));

            var dir = Read().dirConfigData;
            Assert.Equal("http://127.0.0.1:1/Director/", dir.Url);
            Assert.Equal("dir pw", dir.Password);
            Assert.Equal("CORP", dir.Domain);
            Assert.Equal("s-1", dir.SiteId);
            Assert.Null(dir.ClientId);
            Assert.Null(dir.ClientSecret);

            // A second request carrying only client fields replaces the whole section, so the
            // earlier Url reads back as null.
            Assert.Equal("True", Send("2{\"ClientId\":\"client-1\",\"ClientSecret\":\"cloud secret\",\"CustomerId\":\"cust1\",\"SiteId\":\"s-2\"}"));
            dir = Read().dirConfigData;
            Assert.Null(dir.Url);
            Assert.Equal("cloud secret", dir.ClientSecret);
        }

        [Fact]
        public void AgentSettingsAreStored()
        {
            var before = Read().agentConfigData;
            before.Id = 42;
            before.HeartBeatInterval = 7;
            // The agent section is read, changed and sent back whole, so the fields the test
            // leaves alone, such as LogLevel, keep their values.
            Assert.Equal("True", Send("3" + SerializeHelper.Instance.GetConfigDataAgentRequest(before)));

            var after = Read().agentConfigData;
            Assert.Equal(42, after.Id);
            Assert.Equal(7, after.HeartBeatInterval);
            Assert.Equal(before.LogLevel, after.LogLevel);
        }
    }
}
