/*
 * Declares an empty response type that carries no fields.
 */
namespace Velranex.Core.Dtos.UserCreationPackage.Response
{
    public class UserCreationRelationshipPackageResponse
    {
    }
}
