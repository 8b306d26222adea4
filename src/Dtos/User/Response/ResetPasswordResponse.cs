/*
 * Holds a single NewPassword string and nothing else.
 */
namespace Velranex.Core.Dtos.User.Response
{
    public class ResetPasswordResponse
    {
        public string NewPassword { get; set; }
    }
}
