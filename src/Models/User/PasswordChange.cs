/*
 * Password change body: the username with the old and the new password.
 */
namespace Velranex.Core.Models.User
{
    public class PasswordChange
    {
        public string Username { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
