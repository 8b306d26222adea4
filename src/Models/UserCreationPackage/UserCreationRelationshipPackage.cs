/*
 * Declares an empty class that has no members and no behavior.
 */
namespace Velranex.Core.Models.UserCreationPackage
{
    public class UserCreationRelationshipPackage
    {
    }
}
