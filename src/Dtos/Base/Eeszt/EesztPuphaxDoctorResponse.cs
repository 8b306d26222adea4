using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_puphax_doctor")]
    public class EesztPuphaxDoctorResponse : BaseResponse
    {
    }
}
