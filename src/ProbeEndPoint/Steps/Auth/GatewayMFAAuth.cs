/*
 * Same flow as the plain gateway logon, except that the login post goes through PerformMFALogin,
 * which also takes RegistrationKey. Each following Storefront call takes the credential returned
 * by the one before it.
 */
using log4net.Core;
using ProbeEndPoint.Exceptions;
using ProbeEndPoint.Models;
using System;

namespace ProbeEndPoint.Steps.Auth
{
    public class GatewayMFAAuth : IAuthMethod
    {
        public AuthCredential Logon(LogonInput logonInput)
        {
            AuthCredential creds = logonInput.AuthCredential;
            try
            {
                creds = Storefront.GetLoginFormNsg(logonInput.Url, creds);
                // Argument order differs from the plain gateway call: username comes before
                // domain. RegistrationKey is null unless the seven-argument LogonInput constructor
                // was used.
                creds = Storefront.PerformMFALogin(logonInput.Url, creds.PostBack, logonInput.Username, logonInput.Domain, logonInput.Password, logonInput.RegistrationKey, creds);

                if (creds.PostBack == creds.PostBack_NSG)
                {
                    // PostBack still matching PostBack_NSG stops the flow with an empty-message
                    // AuthException at Info.
                    throw new AuthException(String.Empty, Level.Info);
                }

                creds = Storefront.GetNsgSfUrl(logonInput.Url, creds);
                creds = Storefront.GetNsgSfHomeConfig(logonInput.Url, creds);
                creds = Storefront.GetNsgSfAuthMethods(logonInput.Url, creds);
                creds = Storefront.PerformNsgSfSsoLogon(logonInput.Url, creds);

                return creds;
            }
            catch (AuthException)
            {
                // Rethrown unchanged so the handler below does not wrap it and log it again.
                throw;
            }
            catch (Exception e)
            {
                // Other failures are wrapped with the full exception text and logged at Error.
                throw new AuthException(e.ToString(), Level.Error);
            }
        }
    }
}
