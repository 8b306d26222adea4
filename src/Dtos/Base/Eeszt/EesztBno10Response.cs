using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("eeszt_bno10")]
    public class EesztBno10Response : BaseResponse
    {
    }
}
