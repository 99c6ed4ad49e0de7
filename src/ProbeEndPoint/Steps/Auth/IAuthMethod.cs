/*
 * Contract for one login mode: it takes the logon input and returns the resulting credential.
 */
using ProbeEndPoint.Models;

namespace ProbeEndPoint.Steps.Auth
{
    public interface IAuthMethod
    {
        AuthCredential Logon(LogonInput logonInput);
    }
}
