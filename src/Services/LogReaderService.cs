using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.Logging;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Logging;
using Velranex.Core.Models.Technical.Query;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Reads event log entries from the backend endpoint log/event_log. Errors become empty results
    /// after the callbacks have run.
    /// </summary>
    public class LogReaderService : ILogReaderService
    {
        private const string PATH_LOG = "log";
        private const string PATH_EVENT_LOG = "event_log";
        private const string PATH_COUNT = "count";

        private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;
        
        private readonly IErrorService errorService;

        public LogReaderService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService)
        {
            this.authenticatedApiClientService = authenticatedApiClientService;
            this.errorService = errorService;
        }

        /// <summary>
        /// Gets a list of log entries.
        /// </summary>
        /// <param name="query">Query with sorts and filters.</param>
        /// <param name="onSuccess">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onLogicError">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onSyntaxError">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onUnspecifiedError">Delegate for processing specific call execution outcomes.</param>
        /// <returns>List of logs OR empty list if no logs found or an error occured.</returns>
        public virtual async Task<List<BackendEventLogEntry>> Get(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // A null query sends no query string, which leaves paging and filtering to the backend
            // defaults.
            BackendResult<List<BackendEventLogEntry>> response = await authenticatedApiClientService.SendAuthenticatedRequest<List<EventLogEntryResponse>, List<BackendEventLogEntry>>(
                HttpMethod.Get,
                new() { PATH_LOG, PATH_EVENT_LOG },
                queryParams: query?.GetQueryParams()
            );

            // The callbacks run before the result is checked, so they see failures that the return
            // value then hides as an empty list.
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (!response.IsSuccessful || response.Data == null)
            {
                return new List<BackendEventLogEntry>();
            }

            return response.Data;
        }

        /// <summary>
        /// Gets a single log entry (the one with the given id).
        /// </summary>
        /// <param name="id">Log entry id.</param>
        /// <param name="onSuccess">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onLogicError">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onSyntaxError">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onUnspecifiedError">Delegate for processing specific call execution outcomes.</param>
        /// <returns>Log entry with the id passed in OR null if no logs are found or an error occured.</returns>
        public virtual async Task<BackendEventLogEntry> GetById(int id, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The same list endpoint is filtered by EntryId, which avoids a separate by-id route.
            // Only the first match is returned if more come back.
            BackendResult<List<BackendEventLogEntry>> response = await authenticatedApiClientService.SendAuthenticatedRequest<List<EventLogEntryResponse>, List<BackendEventLogEntry>>(
                HttpMethod.Get,
                new() { PATH_LOG, PATH_EVENT_LOG },
                queryParams: new QueryObject().AddFilter("EntryId", id, FilterType.Equal).GetQueryParams()
            );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (!response.IsSuccessful || response.Data == null)
            {
                return null;
            }

            return response.Data.FirstOrDefault();
        }

        /// <summary>
        /// Gets the count of the logs present in storage with the criteria setup in the query.
        /// </summary>
        /// <param name="query">Query with sorts and filters.</param>
        /// <param name="onSuccess">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onLogicError">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onSyntaxError">Delegate for processing specific call execution outcomes.</param>
        /// <param name="onUnspecifiedError">Delegate for processing specific call execution outcomes.</param>
        /// <returns>Total number of log entries OR 0 in case of error(s) or no records present with the give query criteria.</returns>
        public async Task<long> GetCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Failure is not checked here, so on error this returns whatever Data holds, normally
            // default(long), which is 0. A caller cannot tell this apart from an empty result.
            BackendResult<long> response = await authenticatedApiClientService.SendAuthenticatedRequest<long, long>(
                HttpMethod.Get,
                new() { PATH_LOG, PATH_EVENT_LOG, PATH_COUNT },
                queryParams: query?.GetQueryParams()
            );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.Data;
        }
    }
}
