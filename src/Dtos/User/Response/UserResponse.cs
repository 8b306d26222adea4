/*
 * Adds a Username string to ResponseBase's EntryId.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response
{
    public class UserResponse : ResponseBase
    {
        public string Username { get; set; }
    }
}
