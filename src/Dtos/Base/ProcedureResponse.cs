/*
 * Tags ProcedureResponse with base name "procedure"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("procedure")]
    public class ProcedureResponse : BaseResponse
    {
    }
}
