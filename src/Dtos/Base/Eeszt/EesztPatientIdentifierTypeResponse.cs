/*
 * Tags its response with base name "eeszt_patient_identifier_type"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_patient_identifier_type")]
    public class EesztPatientIdentifierTypeResponse : BaseResponse
    {
    }
}
