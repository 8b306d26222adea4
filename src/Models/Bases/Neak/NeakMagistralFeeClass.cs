using Velranex.Core.Models.Bases;

namespace Velranex.Core.Models.Bases.Neak
{
    public class NeakMagistralFeeClass : Base
    {
    }
}
