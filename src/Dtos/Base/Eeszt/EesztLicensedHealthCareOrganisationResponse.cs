using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_licensed_health_care_organisation")]
    public class EesztLicensedHealthCareOrganisationResponse : BaseResponse
    {
    }
}
