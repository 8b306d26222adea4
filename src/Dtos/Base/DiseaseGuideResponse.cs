/*
 * Tags DiseaseGuideResponse with base name "disease_guide"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("disease_guide")]
    public class DiseaseGuideResponse : BaseResponse
    {
    }
}
