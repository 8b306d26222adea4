/*
 * Carries a role's Name as a RequestBase subtype.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Request
{
    public class UserRoleRequest : RequestBase
    {
        public string Name { get; set; }
    }
}
