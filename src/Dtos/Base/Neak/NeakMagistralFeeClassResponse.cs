/*
 * Tags its response with base name "neak_magistral_fee_class"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_magistral_fee_class")]
    public class NeakMagistralFeeClassResponse : BaseResponse
    {
    }
}
