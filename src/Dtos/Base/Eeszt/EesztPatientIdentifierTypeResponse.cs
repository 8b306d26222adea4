using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_patient_identifier_type")]
    public class EesztPatientIdentifierTypeResponse : BaseResponse
    {
    }
}
