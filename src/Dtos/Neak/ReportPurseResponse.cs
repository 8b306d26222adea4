/*
 * Declares an empty response type that carries no fields.
 */
namespace Velranex.Core.Dtos.Neak
{
    public class ReportPurseResponse
    {
    }
}
