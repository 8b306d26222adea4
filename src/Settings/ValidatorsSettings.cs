/*
 * Holds a string-to-string CustomRegEx map, null until assigned.
 */
using System.Collections.Generic;

namespace Velranex.Core.Implementations.Settings
{
    public class ValidatorsSettings
    {
        public Dictionary<string, string> CustomRegEx { get; set; }
    }
}
