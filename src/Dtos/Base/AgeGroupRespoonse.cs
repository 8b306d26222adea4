/*
 * Tags AgeGroupRespoonse with base name "age_group"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("age_group")]
    public class AgeGroupRespoonse : BaseResponse
    {
    }
}
