/*
 * Adds a role Name string to ResponseBase's EntryId.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response
{
    public class UserRoleResponse : ResponseBase
    {
        public string Name { get; set; }
    }
}
