/*
 * Declares an empty request type that carries no fields.
 */
namespace Velranex.Core.Dtos.User.Request
{
    public class NewUserToProjectRequest
    {
    }
}
