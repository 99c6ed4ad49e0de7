/*
 * Names four login modes, with explicit integer values 0 through 3.
 */
namespace ProbeEndPoint.Models
{
    public enum AuthMode
    {
        StoreFront = 0,
        Gateway = 1,
        GatewayMFA = 2,
        DSAuth = 3
    }
}
