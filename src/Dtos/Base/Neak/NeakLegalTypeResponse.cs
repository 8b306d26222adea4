/*
 * Tags NeakLegalTypeResponse with base name "neak_legal_type"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_legal_type")]
    public class NeakLegalTypeResponse : BaseResponse
    {
    }
}
