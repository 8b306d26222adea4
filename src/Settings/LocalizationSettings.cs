/*
 * Holds per-language settings keyed by string plus a default language; the string properties start
 * empty, while Languages starts null.
 */
using System.Collections.Generic;

namespace Velranex.Core.Implementations.Settings
{
    public class LocalizationSettings
    {
        public Dictionary<string, LanguageSettings> Languages { get; set; }
        public string DefaultLanguage { get; set; } = string.Empty;
    }

    public class LanguageSettings
    {
        public string LanguageFile { get; set; } = string.Empty;
        public string Image { get; set; } = string.Empty;
    }
}
