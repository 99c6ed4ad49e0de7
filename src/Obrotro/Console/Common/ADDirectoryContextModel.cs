/*
 * Names the forest, domain, tenant and identity provider for an account, and Tenant is read and
 * written in JSON as "TenantId".
 */
using Newtonsoft.Json;

namespace Obrotro.Console.Common
{
    public class ADDirectoryContextModel
    {
        public string Forest { get; set; }

        public string Domain { get; set; }

        [JsonProperty(PropertyName = "TenantId")]
        public string Tenant { get; set; }

        public IdentityProviderType IdentityProvider { get; set; }
    }
}
