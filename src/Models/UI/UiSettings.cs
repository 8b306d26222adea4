/*
 * Maps string keys to UiSettingsModel instances for module settings.
 */
using System.Collections.Generic;

namespace Velranex.Core.Models.UI
{
    public class UiSettings
    {
        public Dictionary<string, UiSettingsModel> ModuleSettings { get; set; }
    }
}
