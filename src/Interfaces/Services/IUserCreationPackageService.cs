/*
 * CRUD service contract for UserCreationPackage, adding no members of its own.
 */
namespace Velranex.Core.Interfaces.Services
{
    public interface IUserCreationPackageService : ICrudService<Models.UserCreationPackage.UserCreationPackage>
    {
    }
}
