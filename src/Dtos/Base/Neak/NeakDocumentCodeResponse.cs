/*
 * Tags NeakDocumentCodeResponse with base name "neak_document_code"; no fields are added.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_document_code")]
    public class NeakDocumentCodeResponse : BaseResponse
    {
    }
}
