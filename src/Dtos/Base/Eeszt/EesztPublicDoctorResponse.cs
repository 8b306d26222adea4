using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_public_doctor")]
    public class EesztPublicDoctorResponse : BaseResponse
    {
    }
}
