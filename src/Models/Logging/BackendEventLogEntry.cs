/*
 * A backend event log entry: an EntryId from EntityBase, a message and a DateTimeOffset timestamp.
 */
using System;
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Logging
{
    public class BackendEventLogEntry : EntityBase
    {
        public string Message { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
