/*
 * Tags NeakFinancialCodeResponse with base name "neak_financial_code"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_financial_code")]
    public class NeakFinancialCodeResponse : BaseResponse
    {
    }
}
