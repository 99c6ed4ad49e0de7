// Stand-in for the cloud sign-in and the cloud-hosted Director: the Director stand-in's server with the cloud calls added.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using DirectorStandIn;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProbeEndPoint;

namespace CloudStandIn
{
    /// <summary>
    /// Serves, on every host name it listens on: the trust service (POST /customer/tokens/clients:
    /// client id and secret from cloud.json give a JWT whose "customers" claim is a JSON array of
    /// CustomerId, ServiceProfile, Geo), the resource providers (GET /customer/resourceproviders,
    /// GET /customer/xaxd/features, bearer token required), the cloud Director's
    /// service.svc/cwc/LogOnCloudUser (a session without the auth cookie), and everything else
    /// through DirectorOperations as the on-prem stand-in does.
    /// </summary>
    public class CloudServer : DirectorServer
    {
        private const string LogOnCloudPath = "/service.svc/cwc/LogOnCloudUser";
        private readonly CloudData _cloud;
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly byte[] _signingKey = new byte[32];

        public CloudServer(CloudData cloud, DirectorOperations director) : base(director)
        {
            _cloud = cloud;
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(_signingKey);
        }

        /// <summary>How many tokens the trust service gave out.</summary>
        public int TokensIssued { get { lock (_tokens) return _tokens.Count; } }

        protected override StandInResponse Handle(StandInRequest request)
        {
            var customer = "/" + _cloud.CustomerId + "/";
            var get = request.Method == "GET";
            if (!get && request.Path.Equals(customer + "tokens/clients", StringComparison.OrdinalIgnoreCase))
                return Token(request.Body);
            if (get && request.Path.Equals(customer + "resourceproviders", StringComparison.OrdinalIgnoreCase))
                return Bearer(request, new JObject
                {
                    ["resourceProviders"] = new JArray(new JObject { ["name"] = CwsServiceConfig.ServiceNameMap[CwsService.XAXD], ["uri"] = "https://" + request.Headers["Host"] + "/[customer]/xaxd" })
                });
            if (get && request.Path.Equals(customer + "xaxd/features", StringComparison.OrdinalIgnoreCase))
                return Bearer(request, new JArray(_cloud.Features));
            if (!get && request.Path.EndsWith(LogOnCloudPath, StringComparison.OrdinalIgnoreCase))
                return LogOnCloudUser(request.Body);
            return base.Handle(request);
        }

        private StandInResponse Token(string body)
        {
            var credentials = JObject.Parse(body);
            if (!_cloud.Clients.Any(c => c.ClientId == (string)credentials["ClientId"] && c.ClientSecret == (string)credentials["ClientSecret"]))
                return Json(401, new JObject { ["error"] = "invalid_client", ["error_description"] = "Unknown client id or wrong secret." });

            var customers = new JArray(new JObject { ["CustomerId"] = _cloud.CustomerId, ["ServiceProfile"] = null, ["Geo"] = _cloud.Geo });
            var token = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("cloud-stand-in", _cloud.CustomerId,
                new[] { new Claim("sub", (string)credentials["ClientId"]), new Claim("customers", customers.ToString(Formatting.None)) },
                DateTime.UtcNow, DateTime.UtcNow.AddHours(1),
                new SigningCredentials(new SymmetricSecurityKey(_signingKey), SecurityAlgorithms.HmacSha256)));
            lock (_tokens)
                _tokens.Add(token);
            return Json(200, new JObject { ["principal"] = credentials["ClientId"], ["subject"] = credentials["ClientId"], ["token"] = token, ["expiresIn"] = 3600, ["locale"] = "en-US" });
        }

        private StandInResponse Bearer(StandInRequest request, JToken answer)
        {
            var authorization = request.Headers["Authorization"] ?? "";
            return authorization.StartsWith("Bearer ") && Issued(authorization.Substring(7))
                ? Json(200, answer)
                : Json(401, new JObject { ["Error"] = new JObject { ["Type"] = "Unauthorized", ["Message"] = "No valid bearer token." } });
        }

        /// <summary>
        /// The customer and a token the trust service gave out open a Director session: 200 with
        /// the DESKTOPDIRECTORSESSION and XSRF_KEY cookies.
        /// </summary>
        private StandInResponse LogOnCloudUser(string body)
        {
            var logOn = JObject.Parse(body);
            if ((string)logOn["customerId"] != _cloud.CustomerId || !Issued((string)logOn["bearerToken"]))
                return new StandInResponse { Status = 401, ContentType = "text/plain; charset=utf-8", Body = "Your logon attempt was unsuccessful." };

            var session = Director.OpenSession(_cloud.CustomerId, false);
            var response = Json(200, new JObject { ["LogOnCloudUserResult"] = true });
            response.Headers.Add(new KeyValuePair<string, string>("Set-Cookie", "DESKTOPDIRECTORSESSION=" + session.Id + "; path=/; HttpOnly"));
            response.Headers.Add(new KeyValuePair<string, string>("Set-Cookie", "XSRF_KEY=" + session.XsrfKey + "; path=/"));
            return response;
        }

        private bool Issued(string token)
        {
            lock (_tokens)
                return token != null && _tokens.Contains(token);
        }

        private static StandInResponse Json(int status, JToken body)
        {
            return new StandInResponse { Status = status, Body = body.ToString(Formatting.None) };
        }
    }
}
