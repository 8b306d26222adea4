using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_medical_device_subsidization_category")]
    public class EesztMedicalDeviceSubsidizationCategoryResponse : BaseResponse
    {
    }
}
