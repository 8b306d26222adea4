/*
 * Tags ZipCodeResponse with base name "zip_code"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("zip_code")]
    public class ZipCodeResponse : BaseResponse
    {
    }
}
