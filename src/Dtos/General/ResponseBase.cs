/*
 * Gives every derived response an integer EntryId to identify it.
 */
namespace Velranex.Core.Dtos.General
{
    public class ResponseBase
    {
        public int EntryId { get; set; }
    }
}
