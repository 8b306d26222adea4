/*
 * Carries a username together with its old and new password.
 */
namespace Velranex.Core.Dtos.User.Request
{
    public class PasswordChangeRequest
    {
        public string Username { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
