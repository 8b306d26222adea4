using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_document_code")]
    public class NeakDocumentCodeResponse : BaseResponse
    {
    }
}
