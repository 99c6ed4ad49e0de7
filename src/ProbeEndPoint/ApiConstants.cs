/*
 * Holds string constants for form field names, header and cookie names, a relative postback path
 * and message texts, so every request and response check uses one spelling.
 */
namespace ProbeEndPoint
{
    public static class ApiConstants
    {
        public const string PASSWD = "passwd";
        public const string PASSWD1 = "passwd1";
        public const string LOGIN = "login";
        public const string ID = "ID";
        public const string REQUIREMENT = "Requirement";
        public const string CREDENTIAL = "Credential";
        /// <summary>
        /// A relative path, so it must be combined with a base address before use.
        /// </summary>
        public const string SET_CLIENT_POSTBACK_URL = "/p/u/setClient.do";
        public const string ERROR_CODE = "l20n-error";
        public const string INVALID_CREDENTIALS = "Invalid credentials";
        public const string UNKNOWN_GATEWAY_REGISTRATIONKEY = "Gateway doesn't need any Registration Key";
        public const string NSC_AAAC = "NSC_AAAC";
        /// <summary>
        /// Standard HTTP response header name under which servers send cookies.
        /// </summary>
        public const string SET_COOKIE = "Set-Cookie";
        public const string ASP_NET_SESSION_ID = "ASP.NET_SessionId";
        public const string CSRF_TOKEN = "Csrf-Token";
        public const string POSTBACK_URL_ERROR_MSG = "PostBack url is empty or null";
        public const string EMPTY_RESPONSE_FROM_SERVER = "Response obtained from the server is empty or null";
        public const string WRONG_PASSWORD_OR_OTP = "Wrong password or otp";
        /// <summary>
        /// Composite format string in which {0} receives the single argument passed to
        /// String.Format.
        /// </summary>
        public const string ERROR_MSG = "Error: {0}";
        public const string NOT_GETTING_EXPECTED_RESPONSE = "Not getting expected response from server";
    }
}
