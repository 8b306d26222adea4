/*
 * Holds an error body with a title, instance, type, status code and, under each key, an array of
 * messages.
 */
using System.Collections.Generic;

namespace Velranex.Core.Dtos.General
{
    public class JsonSyntaxErrorResponse
    {
        public string Title { get; set; }
        public string Instance { get; set; }
        public Dictionary<string, string[]> Errors { get; set; }
        public string Type { get; set; }
        public int Status { get; set; }
    }
}
