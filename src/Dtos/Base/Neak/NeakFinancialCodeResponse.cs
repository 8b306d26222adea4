using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_financial_code")]
    public class NeakFinancialCodeResponse : BaseResponse
    {
    }
}
