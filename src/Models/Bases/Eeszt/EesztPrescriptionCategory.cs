/*
 * EesztPrescriptionCategory is a named entity inheriting Name and EntryId through Base.
 */
namespace Velranex.Core.Models.Bases.Eeszt
{
    public class EesztPrescriptionCategory : Base
    {
    }
}
