/*
 * CRUD service contract for UserRelationshipType, with no extra members.
 */
using Velranex.Core.Models.UserRelationship;

namespace Velranex.Core.Interfaces.Services
{
    public interface IUserRelationshipTypeService : ICrudService<UserRelationshipType>
    {
    }
}
