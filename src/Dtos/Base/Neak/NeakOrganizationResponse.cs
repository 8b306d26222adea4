using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_organization")]
    public class NeakOrganizationResponse : BaseResponse
    {
    }
}
