/*
 * Root entity type whose only member is the integer EntryId identifier.
 */
namespace Velranex.Core.Models.General.BaseClasses
{
    public class EntityBase
    {
        public int EntryId { get; set; }
    }
}
