/*
 * Adds a Username string to ResponseBase's EntryId.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response
{
    public class UserBaseDataResponse : ResponseBase
    {
        public string Username { get; set; }
    }
}
