/*
 * Declares an empty request type that carries no fields.
 */
namespace Velranex.Core.Dtos.UserCreationPackage.Request
{
    public class UserCreationRelationshipPackageRequest
    {
    }
}
