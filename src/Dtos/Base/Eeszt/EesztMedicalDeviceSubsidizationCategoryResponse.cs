/*
 * Tags its response with base name "eeszt_medical_device_subsidization_category"; it adds no
 * fields of its own.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_medical_device_subsidization_category")]
    public class EesztMedicalDeviceSubsidizationCategoryResponse : BaseResponse
    {
    }
}
