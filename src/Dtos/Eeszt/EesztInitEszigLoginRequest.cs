/*
 * Pairs an organization nickname with a redirect URL string.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztInitEszigLoginRequest
    {
        public string OrganizationNickname { get; set; }
        public string RedirectUrl { get; set; }
    }
}
