using Velranex.Core.Models.Bases;

namespace Velranex.Core.Models.Bases.Eeszt
{
    public class EesztPrescriptionCategory : Base
    {
    }
}
