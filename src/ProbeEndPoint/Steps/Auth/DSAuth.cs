/*
 * Performs DS logon against a StoreFront URL in two calls. The auth-method tokens are fetched
 * first, and the login path they supply is then used with the domain, password and username to log
 * in. Any failure is rethrown as an AuthException at Error level carrying the full exception text.
 */
using log4net.Core;
using ProbeEndPoint.Exceptions;
using ProbeEndPoint.Models;
using System;

namespace ProbeEndPoint.Steps.Auth
{
    public class DSAuth : IAuthMethod
    {
        public AuthCredential Logon(LogonInput logonInput)
        {
            AuthCredential authCredential = logonInput.AuthCredential;
            try
            {
                //call methodtoken
                //parse body and call loginurl
                //parse response body to populate Auth Credentials
                //return processed auth creds;
                authCredential = Storefront.GetAuthMethodsTokens(logonInput.Url, authCredential);
                // The credential returned by the first call supplies LoginPath and is passed on so
                // the login can update it.
                authCredential = Storefront.PerformLoginStoreFrontDsAuth(
                    logonInput.Url,
                    authCredential.LoginPath, logonInput.Domain,
                    logonInput.Password,
                    logonInput.Username,
                    authCredential);
                return authCredential;
            }
            catch (Exception ex)
            {
                throw new AuthException(ex.ToString(), Level.Error);
            }
        }
    }
}
