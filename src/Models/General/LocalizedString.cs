/*
 * A string-to-string dictionary of translations, built empty or copied from another dictionary.
 */
using System.Collections.Generic;

namespace Velranex.Core.Models.General
{
    public class LocalizedString : Dictionary<string, string>
    {
        public LocalizedString() { }
        public LocalizedString(IDictionary<string, string> translations) : base(translations) { }
    }
}
