/*
 * Tags its response with base name "eeszt_medical_device_finance"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_medical_device_finance")]
    public class EesztMedicalDeviceFinanceResponse : BaseResponse
    {
    }
}
