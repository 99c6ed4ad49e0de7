/*
 * Logs on through a gateway. It fetches the gateway login form, posts the user's domain, password
 * and name, then runs four more Storefront calls in a fixed order to finish single sign-on. Each
 * call receives the credential object returned by the one before it, so the steps cannot be
 * reordered or skipped.
 */
using log4net.Core;
using ProbeEndPoint.Exceptions;
using ProbeEndPoint.Models;
using System;

namespace ProbeEndPoint.Steps.Auth
{
    public class GatewayAuth : IAuthMethod
    {
        public AuthCredential Logon(LogonInput logonInput)
        {
            AuthCredential creds = logonInput.AuthCredential;
            try
            {
                creds = Storefront.GetLoginFormNsg(logonInput.Url, creds);
                creds = Storefront.PerformLoginNsg(logonInput.Url, creds.PostBack, logonInput.Domain, logonInput.Password, logonInput.Username, creds);

                // If PostBack still equals PostBack_NSG after the login post, the flow stops with
                // an empty-message AuthException logged at Info.
                if (creds.PostBack == creds.PostBack_NSG)
                {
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
                // Rethrown unchanged so the general handler below does not wrap it and log it
                // again.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure becomes an AuthException holding the full exception text,
                // logged at Error.
                throw new AuthException(e.ToString(), Level.Error);
            }
        }
    }
}
