/*
 * Tags EesztSexResponse with base name "eeszt_sex"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_sex")]
    public class EesztSexResponse : BaseResponse
    {
    }
}
