/*
 * Adds a message and an offset-aware timestamp to ResponseBase's EntryId.
 */
using System;
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.Logging
{
    public class EventLogEntryResponse : ResponseBase
    {
        public string Message { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
