using System;
using System.Globalization;

namespace Obrotro.Console.Common
{
    /// <summary>
    ///     Wrapper class to hold names that may identify a servers network interface
    /// </summary>
    public class ServerAndPort
    {
        public ServerAndPort(string serverAndPort, int defaultPort)
        {
            // The placeholder scheme has no default port, so Port is -1 when none is given and
            // defaultPort applies. Unparsable input throws UriFormatException.
            var uri = new Uri(string.Format(CultureInfo.InvariantCulture, "dummyuri://{0}", serverAndPort));
            this.Server = uri.Host;
            this.Port = uri.Port;

            if (this.Port == -1)
            {
                this.Port = defaultPort;
            }
        }

        public string Server { get; set; }

        public int Port { get; set; }
    }
}
