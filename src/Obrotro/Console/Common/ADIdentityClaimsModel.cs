/*
 * Carries claim strings for an account (Oid, Sid, Upn, Email, PrimaryClaim), referenced through
 * Claims on ADAccountModel and ADUserDetailModel.
 */
namespace Obrotro.Console.Common
{
    public class ADIdentityClaimsModel
    {
        public string Oid { get; set; }

        public string Sid { get; set; }

        public string Upn { get; set; }

        public string Email { get; set; }

        public string PrimaryClaim { get; set; }
    }
}
