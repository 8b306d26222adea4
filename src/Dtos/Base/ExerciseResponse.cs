/*
 * Tags ExerciseResponse with base name "exercise"; it adds no fields.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("exercise")]
    public class ExerciseResponse : BaseResponse
    {
    }
}
