using System.Collections.Generic;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.General
{
    /// <summary>
    /// The server's answer envelope: { Result, Type, Parameters, Data }.
    /// </summary>
    public class BackendResultResponse
    {
        public ApiResponseResult Result { get; set; }
        public ApiResultType Type { get; set; }
        public Dictionary<ApiResultParameter, object> Parameters { get; set; } = new();
    }
}
