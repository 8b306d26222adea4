/*
 * Tags EesztLegalTypeResponse with base name "eeszt_legal_type"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_legal_type")]
    public class EesztLegalTypeResponse : BaseResponse
    {
    }
}
