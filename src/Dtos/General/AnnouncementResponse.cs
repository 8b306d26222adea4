/*
 * Declares an empty response type that carries no fields.
 */
namespace Velranex.Core.Dtos.General
{
    public class AnnouncementResponse
    {
    }
}
