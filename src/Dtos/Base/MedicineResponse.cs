/*
 * Tags MedicineResponse with base name "medicine"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("medicine")]
    public class MedicineResponse : BaseResponse
    {
    }
}
