/*
 * Tags EesztIsoResponse with base name "eeszt_iso"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_iso")]
    public class EesztIsoResponse : BaseResponse
    {
    }
}
