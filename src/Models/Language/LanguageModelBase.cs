/*
 * Base of all language models: enum and validation message tables, each a nested string
 * dictionary, created empty.
 */
using System.Collections.Generic;

namespace Velranex.Core.Models.Language
{
    public class LanguageModelBase
    {
        public Dictionary<string, Dictionary<string, string>> Enums { get; set; } = new();
        public Dictionary<string, Dictionary<string, string>> ValidationMessages { get; set; } = new();
    }
}
