/*
 * Holds a single Password string and nothing else.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class PasswordRequest
    {
        public string Password { get; set; }
    }
}
