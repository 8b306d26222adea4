/*
 * NeakLegalType is a named entity, inheriting Name and EntryId through Base.
 */
namespace Velranex.Core.Models.Bases.Neak
{
    public class NeakLegalType : Base
    {
    }
}
