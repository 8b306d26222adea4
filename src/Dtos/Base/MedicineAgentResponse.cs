/*
 * Tags MedicineAgentResponse with base name "medicine_agent"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("medicine_agent")]
    public class MedicineAgentResponse : BaseResponse
    {
    }
}
