// Stand-in for the Director monitoring server: the contents of its data file (director.json).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DirectorStandIn
{
    /// <summary>
    /// Users that may log on, sites with their configured probes, and the broker sessions the
    /// session check finds. Apps and desktops keep the field names of AppConfigItem and
    /// DesktopConfigItem and are served as they stand.
    /// </summary>
    public class DirectorData
    {
        public List<DirectorUser> Users { get; set; } = new List<DirectorUser>();
        public List<DirectorSite> Sites { get; set; } = new List<DirectorSite>();
        public List<BrokerSession> BrokerSessions { get; set; } = new List<BrokerSession>();

        public static DirectorData Parse(string json)
        {
            return JsonConvert.DeserializeObject<DirectorData>(json);
        }

        public static DirectorData Load(string path)
        {
            return Parse(File.ReadAllText(path));
        }
    }

    public class DirectorUser
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
    }

    public class DirectorSite
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool DesktopProbing { get; set; }
        public JArray Apps { get; set; } = new JArray();
        public JArray Desktops { get; set; } = new JArray();
    }

    public class BrokerSession
    {
        public string SiteId { get; set; }
        public string UserName { get; set; }
        public string MachineName { get; set; }
        public string SessionId { get; set; }
    }
}
