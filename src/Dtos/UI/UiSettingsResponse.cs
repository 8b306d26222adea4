/*
 * Maps string keys to raw Newtonsoft JSON tokens, leaving each value's shape open.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Dtos.UI
{
    public class UiSettingsResponse
    {
        public Dictionary<string, JToken> ModuleSettings { get; set; }
    }
}
