/*
 * Tags EesztCountryResponse with base name "eeszt_country"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_country")]
    public class EesztCountryResponse : BaseResponse
    {
    }
}
