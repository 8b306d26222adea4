/*
 * Body carrying the new password for a password reset.
 */
namespace Velranex.Core.Models.User
{
    public class ResetPassword
    {
        public string NewPassword { get; set; }
    }
}
