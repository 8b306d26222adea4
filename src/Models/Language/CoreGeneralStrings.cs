/*
 * General texts of the core language model: system error, entry not found, true and false.
 */
namespace Velranex.Core.Models.Language
{
    public class CoreGeneralStrings
    {
        public string SystemError { get; set; }
        public string EntryNotFound { get; set; }
        public string True { get; set; }
        public string False { get; set; }
    }
}
