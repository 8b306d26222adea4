/*
 * Registration body holding a username and a password.
 */
namespace Velranex.Core.Models.User.Registration
{
    public class UserRegistration
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
