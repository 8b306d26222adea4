/*
 * Tags EesztDosageTypeResponse with base name "eeszt_dosage_type"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_dosage_type")]
    public class EesztDosageTypeResponse : BaseResponse
    {
    }
}
