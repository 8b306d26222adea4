/*
 * Fetches an arbitrary URL through the backend's relay endpoint with the authenticated client,
 * sends the outcome to the error service's callbacks and returns the response body as a string.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Velranex.Core.Implementations.Services
{
    /// <inheritdoc/>
    public class HttpRelayService : IHttpRelayService
    {
        /// <summary>
        /// Path segment of the backend relay endpoint; the target URL follows it as one more
        /// segment.
        /// </summary>
        private const string HTTP_PATH = "http_relay";

        private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;
        private readonly IErrorService errorService;

        public HttpRelayService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService)
        {
            this.authenticatedApiClientService = authenticatedApiClientService;
            this.errorService = errorService;
        }

        /// <inheritdoc/>
        public async Task<string> Get(
            string url,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var response = await authenticatedApiClientService.SendAuthenticatedRequest<string, string>(
                HttpMethod.Get, new List<string> { HTTP_PATH, HttpUtility.UrlEncode(url) });
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // Data is returned without checking IsSuccessful, so callers must use the callbacks to
            // tell a failed relay from an empty body.
            return response.Data;
        }
    }
}
