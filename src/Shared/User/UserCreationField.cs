/*
 * Names three user-creation fields, valued 0 to 2 in declaration order.
 */
namespace Velranex.Core.Shared.User
{
    public enum UserCreationField
    {
        Username,
        Password,
        Email
    }
}
