/*
 * Tags DiseaseResponse with base name "disease"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("disease")]
    public class DiseaseResponse : BaseResponse
    {
    }
}
