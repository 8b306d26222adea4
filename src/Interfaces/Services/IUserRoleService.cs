/*
 * CRUD service contract for UserRole, with no extra members of its own.
 */
using Velranex.Core.Models.User;

namespace Velranex.Core.Interfaces.Services
{
    public interface IUserRoleService : ICrudService<UserRole>
    {
    }
}
