/*
 * Maps an integer auth type to the matching IAuthMethod and creates a new instance on each call.
 */
namespace ProbeEndPoint.Steps.Auth
{
    public class AuthMethodFactory
    {
        public static IAuthMethod GetAuthMethod(int type)
        {
            IAuthMethod authmethod;
            switch (type)
            {
                case (int)AuthType.AD:
                    authmethod = new StoreFrontAuth();
                    break;
                case (int)AuthType.SAML:
                    authmethod = new GatewayAuth();
                    break;
                case (int)AuthType.SAMLMFA:
                    authmethod = new GatewayMFAAuth();
                    break;
                case (int)AuthType.DS:
                    authmethod = new DSAuth();
                    break;
                // Any value outside the four listed types falls back to StoreFront authentication,
                // the same as AD.
                default:
                    authmethod = new StoreFrontAuth();
                    break;
            }
            return authmethod;
        }
    }
}
