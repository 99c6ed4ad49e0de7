/*
 * Logs on directly to StoreFront in three calls: it fetches authentication method tokens, loads
 * the logon form, then posts the user's domain, password and name.
 */
using log4net.Core;
using ProbeEndPoint.Exceptions;
using ProbeEndPoint.Models;
using System;

namespace ProbeEndPoint.Steps.Auth
{
    public class StoreFrontAuth : IAuthMethod
    {
        public AuthCredential Logon(LogonInput logonInput)
        {
            AuthCredential creds = logonInput.AuthCredential;
            try
            {
                // Unlike the gateway flows, every call here is given logonInput.AuthCredential
                // rather than the previous result, and only the last call's return value is kept
                // in creds.
                creds = Storefront.GetAuthMethodsTokens(logonInput.Url,  logonInput.AuthCredential);
                creds = Storefront.GetSfLogonForm(logonInput.Url, logonInput.AuthCredential);
                creds = Storefront.PerformLoginStoreFront(logonInput.Url, logonInput.AuthCredential.PostBack, logonInput.Domain, logonInput.Password, logonInput.Username, logonInput.AuthCredential);
            }
            catch (Exception e)
            {
                // Every failure is wrapped in a new AuthException with the full exception text and
                // logged at Error, including an AuthException thrown inside, since there is no
                // separate catch for it.
                throw new AuthException(e.ToString(), Level.Error);
            }

            return creds;
        }
    }
}
