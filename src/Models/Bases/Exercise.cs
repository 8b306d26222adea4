/*
 * Exercise is a named entity, inheriting Name and EntryId through Base.
 */
namespace Velranex.Core.Models.Bases
{
    public class Exercise : Base
    {
    }
}
