/*
 * Tags EesztMedicalDeviceResponse with base name "eeszt_medical_device"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_medical_device")]
    public class EesztMedicalDeviceResponse : BaseResponse
    {
    }
}
