/*
 * Groups the inputs for launching one resource: the site URL, credentials, the application to
 * start and the probe type.
 */
namespace ProbeEndPoint.Models
{
    public class ResourceLaunchInput
    {
        /// <summary>
        /// Stores each argument as given, with no null checks.
        /// </summary>
        public ResourceLaunchInput(string webUrl, AuthCredential creds, ApplicationInfo app, ProbeType probeType)
        {
            this.webUrl = webUrl;
            this.creds = creds;
            this.app = app;
            this.probeType = probeType;
        }

        public string webUrl { get; set; }
        public AuthCredential creds { get; set; }
        public ApplicationInfo app { get; set; }
        public ProbeType probeType { get; set; }
    }
}
