/*
 * Carries what a logon step needs: the target URL, the credential object passed along the login
 * calls, and the user's domain, name and password.
 */
namespace ProbeEndPoint.Models
{
    public class LogonInput
    {
        public LogonInput(string url, AuthCredential authCredential, string domain, string username, string password, int authenticationMode)
        {
            Url = url;
            AuthCredential = authCredential;
            Domain = domain;
            Username = username;
            Password = password;
            AuthenticationMode = authenticationMode;
        }

        /// <summary>
        /// Same as the six-argument constructor but also stores totp as RegistrationKey; the
        /// six-argument constructor leaves RegistrationKey null, so MFA logons need this one.
        /// </summary>
        public LogonInput(string url, AuthCredential authCredential, string domain, string username, string password, int authenticationMode, string totp)
        {
            Url = url;
            AuthCredential = authCredential;
            Domain = domain;
            Username = username;
            Password = password;
            AuthenticationMode = authenticationMode;
            RegistrationKey = totp;
        }

        public string Url { get; set; }
        public AuthCredential AuthCredential { get; set; }
        public string Domain { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Kept as a plain int rather than AuthMode; LogonHandler passes it to AuthMethodFactory to
        /// choose the login method.
        /// </summary>
        public int AuthenticationMode { get; set; }
        public string RegistrationKey { get; set; }
    }
}
