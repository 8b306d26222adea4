/*
 * Tags its response with base name "eeszt_prescription_category"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_prescription_category")]
    public class EesztPrescriptionCategoryResponse : BaseResponse
    {
    }
}
