// Stand-in for the remote session client (a host program reached through COM on Windows), which
// can't be had here. Off Windows, Ica creates this in place of the COM object: it reads the launch
// file and keeps a pretend session, so the project's own launch code runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WFICALib
{
    /// <summary>
    /// The members of <see cref="ICAClient"/> that Ica calls. The session is the launch file's
    /// application on the server of its Address, for the Domain and Username the file holds.
    /// Events are raised on the calling thread.
    /// </summary>
    public class SessionClientStandIn : ICAClient
    {
        private Dictionary<string, string> _application;

        public bool Launch { get; set; }

        public bool Connected { get; private set; }

        public string Application { get; private set; }

        public event _IICAClientEvents_OnConnectEventHandler OnConnect;

        public event _IICAClientEvents_OnConnectFailedEventHandler OnConnectFailed;

        public event _IICAClientEvents_OnDisconnectFailedEventHandler OnDisconnectFailed;

        public event _IICAClientEvents_OnICAFileFailedEventHandler OnICAFileFailed;

        public event _IICAClientEvents_OnLogoffFailedEventHandler OnLogoffFailed;

        /// <summary>
        /// Reads the file's sections; the application is the first one [ApplicationServers] lists.
        /// A file that can't be read, or whose application has no Address, raises OnICAFileFailed.
        /// </summary>
        public void LoadIcaFile(string file)
        {
            _application = null;
            var sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            try
            {
                Dictionary<string, string> section = null;
                foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()))
                {
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        sections[line.Substring(1, line.Length - 2)] = section;
                    }
                    else if (section != null && line.Contains("="))
                    {
                        section[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                sections.Clear();
            }

            Dictionary<string, string> servers, application;
            Application = sections.TryGetValue("ApplicationServers", out servers) ? servers.Keys.FirstOrDefault() : null;
            if (Application != null && sections.TryGetValue(Application, out application) && !string.IsNullOrEmpty(Value(application, "Address")))
            {
                _application = application;
            }
            else
            {
                OnICAFileFailed?.Invoke();
            }
        }

        public void Connect()
        {
            Connected = _application != null;
            if (Connected)
            {
                OnConnect?.Invoke();
            }
            else
            {
                OnConnectFailed?.Invoke();
            }
        }

        public void Disconnect()
        {
            Connected = false;
        }

        public void Logoff()
        {
            Connected = false;
        }

        /// <summary>
        /// The server is the Address without its port; domain and user are the file's. Null when
        /// not connected.
        /// </summary>
        public string GetSessionString(ICASessionString index)
        {
            if (!Connected)
            {
                return null;
            }

            switch (index)
            {
                case ICASessionString.SessionServer:
                    return Value(_application, "Address").Split(':')[0];
                case ICASessionString.SessionDomain:
                    return Value(_application, "Domain");
                default:
                    return Value(_application, "Username");
            }
        }

        public int GetSessionCount()
        {
            return Connected ? 1 : 0;
        }

        private static string Value(Dictionary<string, string> section, string key)
        {
            string value;
            return section.TryGetValue(key, out value) ? value : null;
        }
    }
}
