namespace ProbeEndPoint.Steps.Auth
{
    /// <summary>
    /// Logon modes as AuthMethodFactory names them; same values as Models.AuthMode.
    /// </summary>
    public enum AuthType
    {
        AD = Models.AuthMode.StoreFront,
        SAML = Models.AuthMode.Gateway,
        SAMLMFA = Models.AuthMode.GatewayMFA,
        DS = Models.AuthMode.DSAuth
    }
}
