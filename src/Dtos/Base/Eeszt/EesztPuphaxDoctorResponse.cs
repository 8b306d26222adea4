/*
 * Tags EesztPuphaxDoctorResponse with base name "eeszt_puphax_doctor"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_puphax_doctor")]
    public class EesztPuphaxDoctorResponse : BaseResponse
    {
    }
}
