/*
 * Holds a username and password pair as plain strings.
 */
namespace Velranex.Core.Dtos.User.Request
{
    public class UserRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
