/*
 * Tags EesztBno10Response with base name "eeszt_bno10"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_bno10")]
    public class EesztBno10Response : BaseResponse
    {
    }
}
