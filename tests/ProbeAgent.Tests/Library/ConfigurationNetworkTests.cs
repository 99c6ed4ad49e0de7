/*
 * Checks small common-library helpers. They split a host text into server and port with a fallback
 * port, read typed appSettings values with defaults from a mapped config file, and classify or
 * rewrite network addresses. Each test calls a helper directly and compares its result with fixed
 * expectations, so any change in the parsing rules shows up here.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using Obrotro.Console.Common;
using Xunit;

namespace ProbeAgent.Tests.Library
{
    public class ConfigurationNetworkTests
    {
        [Theory]
        [InlineData("localhost:8080", "localhost", 8080)]
        [InlineData("127.0.0.1", "127.0.0.1", 443)]
        [InlineData("[::1]:99", "[::1]", 99)]
        public void ServerAndPortSplitsOrFallsBackToDefaultPort(string text, string server, int port)
        {
            // The second argument is the port used when the text carries none. The unbracketed
            // IPv4 row has no port and gets 443, while the bracketed IPv6 row keeps its brackets
            // in Server.
            var parsed = new ServerAndPort(text, 443);
            Assert.Equal(server, parsed.Server);
            Assert.Equal(port, parsed.Port);
        }

        [Fact]
        public void UnparsableServerThrows()
        {
            // A port that is not a number after the colon raises UriFormatException instead of
            // falling back to the default port.
            Assert.Throws<UriFormatException>(() => new ServerAndPort("host:port", 1));
        }

        [Fact]
        public void AppSettingsAreReadTypedWithDefaults()
        {
            // A temporary file holds the settings so the test does not depend on the test host's
            // own config, and the finally block deletes it even when an assertion fails.
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<configuration><appSettings>" +
                    "<add key='on' value='TRUE'/><add key='zero' value='0'/><add key='seven' value='7'/>" +
                    "<add key='word' value='maybe'/><add key='mode' value='friday'/></appSettings></configuration>");
                var config = ConfigurationManager.OpenMappedExeConfiguration(
                    new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);

                // Key lookup is case-sensitive: 'Seven' does not match the stored 'seven', so the
                // default comes back.
                Assert.Equal("d", config.GetAppSetting("Seven", "d"));
                Assert.True(config.GetBooleanAppSetting("on", false));
                // Per these expectations '0' reads as false, while 'TRUE' and '7' read as true;
                // for 'maybe' the default passed in is returned.
                Assert.False(config.GetBooleanAppSetting("zero", true));
                Assert.True(config.GetBooleanAppSetting("seven", false));
                Assert.True(config.GetBooleanAppSetting("word", true));
                Assert.Equal(7, config.GetIntegerAppSetting("seven", 1));
                // 'maybe' is not an integer, so the default 1 is returned. The enum reader matches
                // lower-case 'friday' to Friday and falls back to Monday for 'maybe'.
                Assert.Equal(1, config.GetIntegerAppSetting("word", 1));
                Assert.Equal(DayOfWeek.Friday, config.GetEnumAppSetting("mode", DayOfWeek.Monday));
                Assert.Equal(DayOfWeek.Monday, config.GetEnumAppSetting("word", DayOfWeek.Monday));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AddressHelpersTellLoopbackAndUncForms()
        {
            Assert.True(NetworkHelper.IsAddressLocal("localhost"));
            Assert.True(NetworkHelper.IsAddressLocal("::1"));
            Assert.False(NetworkHelper.IsAddressLocal("0.0.0.0"));
            // In the expected UNC form each colon becomes a dash, the % zone separator becomes 's'
            // and the literal-name suffix is appended. An IPv4 address, such as the loopback
            // below, comes back unchanged.
            Assert.Equal("fe80--1s4.ipv6-literal.net", NetworkHelper.ConvertIPv6AddressToUncForm(IPAddress.Parse("fe80::1%4")));
            Assert.Equal("127.0.0.1", NetworkHelper.ConvertIPv6AddressToUncForm(IPAddress.Loopback));
        }
    }
}
