/*
 * Holds the per-session values that authentication steps pass along: tokens, session and CSRF
 * identifiers, cookie scope, paths, two presence flags, an SSL switch and a nested group of three
 * login strings. Every string starts null and every bool starts false, so callers must fill
 * whatever a step reads.
 */
using System;

namespace ProbeEndPoint
{
    public class AuthCredential
    {
        /// <summary>
        /// These assignments only restate the defaults. CookieHost, PostBack and the other
        /// properties not listed here are also null, and GetAuthHeaderFields stays null until
        /// assigned, so reading its members first needs a null check.
        /// </summary>
        public AuthCredential() 
        {
            AuthToken = null;
            SessionID = null;
            CSRFToken = null;
            CookiePath = null;
            IsNsgPresent = false;
            IsDSAuthPresent = false;
            UseSSL = false;
        }

        public String AuthToken { get; set; }
        public String SessionID { get; set; }
        public String CSRFToken { get; set; }
        public String CookiePath { get; set; }
        public String CookieHost { get; set; }
        public String PostBack { get; set; }
        public String LoginPath { get; set; }
        public String NSC_AAAC { get; set; }
        public String PostBack_NSG { get; set; }
        public String SFURL_NSG { get; set; }
        public bool IsNsgPresent { get; set; }
        public bool IsDSAuthPresent {  get; set; }
        public String AuthTokenSvc { get; set; } = null;
        public String TokenLocation { get; set; } = null;
        public String SfRealm { get; set; } = null;
        public String TokenRealm { get; set; } = null;
        public String ProtocolLocation { get; set; } = null;
        
        
        public bool UseSSL { get; set; }
        public String StateContext { get; set; } = null;

        public GetAuthHeaderFields GetAuthHeaderFields { get; set; }
    }
    public class GetAuthHeaderFields
    {
        public string Login { get; set; }
        public string Passwd { get; set; }

        public string Passwd1 { get; set; }
    }
}
