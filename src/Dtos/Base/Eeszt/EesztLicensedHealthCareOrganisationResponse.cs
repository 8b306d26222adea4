/*
 * Tags its response with base name "eeszt_licensed_health_care_organisation"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_licensed_health_care_organisation")]
    public class EesztLicensedHealthCareOrganisationResponse : BaseResponse
    {
    }
}
