/*
 * Calls the backend's authenticated Neak login and logout endpoints and passes each result to the
 * error service, so the caller's optional callbacks run before the method returns. Login posts
 * with no body and returns the mapped NeakLogin, or null when the call fails or yields no data.
 * Logout sends the login token as a query filter and reports only whether the request succeeded.
 * No state is kept between calls, so the two methods can be called in any order.
 */
using AutoMapper;
using Velranex.Core.Dtos.Neak;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Neak;
using Velranex.Core.Models.Technical.Query;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    public class NeakAuthenticationService : INeakAuthenticationService
    {
        /// <summary>
        /// These segments are passed in order as a list, so login targets auth, neak, login and
        /// logout targets auth, neak, logout.
        /// </summary>
        public const string ATH_PATH = "auth";
        public const string NEAK_PATH = "neak";
        public const string LOGIN_PATH = "login";
        public const string LOGOUT_PATH = "logout";
        /// <summary>
        /// Filter key under which NeakLogout sends the login token in the query string.
        /// </summary>
        public const string NEAK_TOKEN_QUERY = "neakLoginToken";

        private readonly IAuthenticatedApiClientServiceV2 apiService;
        private readonly IErrorService errorService;
        private readonly IMapper mapper;

        public NeakAuthenticationService(IAuthenticatedApiClientServiceV2 apiService, IErrorService errorService, IMapper mapper)
        {
            this.apiService = apiService;
            this.errorService = errorService;
            this.mapper = mapper;
        }


        public async Task<NeakLogin> NeakLogin
        (
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // The API client maps the NeakLoginResponse DTO to the NeakLogin model; no request
            // body is sent.
            var response = await apiService.SendAuthenticatedRequest<NeakLoginResponse, NeakLogin>
            (
                HttpMethod.Post,
                new() { ATH_PATH, NEAK_PATH, LOGIN_PATH }
            );

            // Callbacks run before the result is checked, so the caller is told the outcome even
            // when null is returned below.
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // A successful call with empty data is treated like a failure, so callers must always
            // handle a null result.
            if (response.IsSuccessful && response.Data != null)
            {
                return response.Data;
            }

            return null;
        }

        public async Task<bool> NeakLogout
        (
            string neakLoginToken,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // The token travels as a query filter rather than in a body; the body argument below
            // is null.
            QueryObject query = new QueryObject().AddFilter(NEAK_TOKEN_QUERY, neakLoginToken);
            // The non-generic overload is used because no response data is read, only the success
            // flag.
            var response = await apiService.SendAuthenticatedRequest
            (
                HttpMethod.Post,
                new() { ATH_PATH, NEAK_PATH, LOGOUT_PATH },
                null,
                query.GetQueryParams()
            );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.IsSuccessful;
        }
    }
}
