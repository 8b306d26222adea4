/*
 * Reads backend event log entries three ways: a queried list, a single entry by id, and a count,
 * each reporting through the four optional result callbacks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Models.Logging;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    public interface ILogReaderService
    {
        /// <summary>
        /// The query defaults to null, so Get can be called with no filter argument at all.
        /// </summary>
        Task<List<BackendEventLogEntry>> Get(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<BackendEventLogEntry> GetById(int id, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Takes the same optional QueryObject as Get but returns a long count instead of entries.
        /// </summary>
        Task<long> GetCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
