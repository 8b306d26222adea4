/*
 * Tags EesztProductTypeResponse with base name "eeszt_product_type"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_product_type")]
    public class EesztProductTypeResponse : BaseResponse
    {
    }
}
