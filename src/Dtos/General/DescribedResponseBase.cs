/*
 * Derives from ResponseBase and so carries only its EntryId.
 */
namespace Velranex.Core.Dtos.General
{
    public class DescribedResponseBase : ResponseBase
    {
    }
}
