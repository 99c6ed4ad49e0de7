/*
 * Groups the inputs of a resource enumeration step: the site URL, credentials, an SSL flag, the
 * job item and a site aggregation value.
 */
namespace ProbeEndPoint.Models
{
    public class ResourceEnumerationInput
    {
        public ResourceEnumerationInput(string webUrl, AuthCredential creds, bool useSsl, JobItem jobItem, int sfSiteAggregation)
        {
            this.webUrl = webUrl;
            this.creds = creds;
            this.useSsl = useSsl;
            this.jobItem = jobItem;
            this.sfSiteAggregation = sfSiteAggregation;
        }

        public string webUrl { get; set; }
        public AuthCredential creds { get; set; }
        public bool useSsl { get; set; }
        public JobItem jobItem { get; set; }
        /// <summary>
        /// Stored as the caller gives it; nothing here checks its range.
        /// </summary>
        public int sfSiteAggregation { get; set; }
    }
}
