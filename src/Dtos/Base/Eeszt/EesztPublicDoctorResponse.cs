/*
 * Tags EesztPublicDoctorResponse with base name "eeszt_public_doctor"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_public_doctor")]
    public class EesztPublicDoctorResponse : BaseResponse
    {
    }
}
