using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_magistral_fee_class")]
    public class NeakMagistralFeeClassResponse : BaseResponse
    {
    }
}
