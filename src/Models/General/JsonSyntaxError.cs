/*
 * Holds a syntax error report: title, instance, type, integer status and error messages grouped
 * under string keys.
 */
using System.Collections.Generic;

namespace Velranex.Core.Models.General
{
    public class JsonSyntaxError
    {
        public string Title { get; set; }
        public string Instance { get; set; }
        public Dictionary<string, string[]> Errors { get; set; }
        public string Type { get; set; }
        public int Status { get; set; }
    }
}
