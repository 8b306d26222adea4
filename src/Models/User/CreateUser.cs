/*
 * Request body for creating a user: a username and a password.
 */
namespace Velranex.Core.Models.User
{
    public class CreateUser
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
