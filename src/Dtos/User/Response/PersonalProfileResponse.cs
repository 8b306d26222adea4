/*
 * Declares an empty response type that carries no fields.
 */
namespace Velranex.Core.Dtos.User.Response
{
    public class PersonalProfileResponse
    {
    }
}
