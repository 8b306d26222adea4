/*
 * Holds a string-keyed map of user guide strings, null until assigned.
 */
using System.Collections.Generic;

namespace Velranex.Core.Implementations.Settings
{
    public class DocumentationSettings
    {
        public Dictionary<string, string> UserGuides { get; set; }
    }
}
