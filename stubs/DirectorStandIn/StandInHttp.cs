// Stand-in for the Director monitoring server: a request and a response apart from any listener.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DirectorStandIn
{
    public class StandInRequest
    {
        public string Method { get; set; }
        /// <summary>
        /// The URL path without the query, e.g. /Director/LogOn.aspx.
        /// </summary>
        public string Path { get; set; }
        public NameValueCollection Headers { get; set; } = new NameValueCollection();
        public string Body { get; set; } = "";

        /// <summary>
        /// The cookies of the Cookie header; a name given twice keeps its last value.
        /// </summary>
        public Dictionary<string, string> Cookies()
        {
            var cookies = new Dictionary<string, string>();
            foreach (var part in (Headers["Cookie"] ?? "").Split(';'))
            {
                var pair = part.Split(new[] { '=' }, 2);
                if (pair[0].Trim().Length > 0)
                    cookies[pair[0].Trim()] = pair.Length == 2 ? pair[1].Trim() : "";
            }
            return cookies;
        }
    }

    public class StandInResponse
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "application/json; charset=utf-8";
        public string Body { get; set; } = "";
        /// <summary>
        /// Extra headers in order; Set-Cookie may appear more than once.
        /// </summary>
        public List<KeyValuePair<string, string>> Headers { get; } = new List<KeyValuePair<string, string>>();
    }
}
