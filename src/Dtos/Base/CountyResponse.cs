/*
 * Tags CountyResponse with base name "county"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("county")]
    public class CountyResponse : BaseResponse
    {
    }
}
