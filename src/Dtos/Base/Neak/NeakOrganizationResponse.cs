/*
 * Tags NeakOrganizationResponse with base name "neak_organization"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("neak_organization")]
    public class NeakOrganizationResponse : BaseResponse
    {
    }
}
