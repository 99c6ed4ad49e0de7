/*
 * Logon step: it picks the login method for the input's integer mode through AuthMethodFactory and
 * returns whatever credential that method's Logon produces.
 */
using ProbeEndPoint.Models;

namespace ProbeEndPoint.Steps.Auth
{
    public class LogonHandler : IProbeHandler<LogonInput, AuthCredential>
    {
        public AuthCredential Handle(LogonInput logonInput)
        {
            return AuthMethodFactory.GetAuthMethod(logonInput.AuthenticationMode).Logon(logonInput);
        }
    }
}
