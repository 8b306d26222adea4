/*
 * Adds a Name to ResponseBase's EntryId; every tagged base response derives from it.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.Base
{
    public class BaseResponse : ResponseBase
    {
        public string Name { get; set; }
    }
}
