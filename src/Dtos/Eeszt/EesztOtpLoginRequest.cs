/*
 * Pairs a one-time password with a regular password string.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztOtpLoginRequest
    {
        public string OneTimePassword { get; set; }
        public string Password { get; set; }
    }
}
