/*
 * Tags SexResponse with base name "sex"; it adds no fields at all.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("sex")]
    public class SexResponse : BaseResponse
    {
    }
}
