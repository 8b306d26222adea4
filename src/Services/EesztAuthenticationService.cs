/*
 * Logs the user in to EESZT through the backend and keeps the returned token in local storage
 * under a fixed key. Password, MOTP, OTP and ESZIG logins each wrap their input in a request
 * object and share one private routine, which posts to auth, eeszt, the login type, then login.
 * ESZIG is two-step: an init call returns a RID request string, and the RID token obtained from it
 * is later passed to EszigLogin. The stored token is removed when the EESZT logout succeeds or
 * when the main authentication service reports a logout, through an event subscription taken in
 * the constructor and released in Dispose.
 */
using AutoMapper;
using Velranex.Core.Dtos.Eeszt;
using Velranex.Core.Dtos.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Eeszt;
using Velranex.Core.Models.General;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    /// <inheritdoc cref="IEesztAuthenticationService"/>
    public class EesztAuthenticationService : IEesztAuthenticationService, IDisposable
    {
        /// <summary>
        /// Path segments combined into backend routes, for example auth, eeszt, otp, login for OTP
        /// login.
        /// </summary>
        public const string ATH_PATH = "auth";
        public const string EESZT_PATH = "eeszt";
        public const string PASSWORD_PATH = "password";
        public const string MOTP_PATH = "motp";
        public const string OTP_PATH = "otp";
        public const string ESZIG_PATH = "eszig";
        public const string LOGIN_PATH = "login";
        public const string INIT_PATH = "init";
        public const string LOGOUT_PATH = "logout";

        /// <summary>
        /// Storage key under which a successful login saves the token and from which logouts remove
        /// it.
        /// </summary>
        public const string EESZT_TOKEN_STORAGE_KEY = "eeszt_token";

        private readonly IStorageService storageService;
        private readonly IAuthenticatedApiClientServiceV2 apiService;
        private readonly IErrorService errorService;
        private readonly IMapper mapper;
        private readonly IAuthenticationService authenticationService;

        public EesztAuthenticationService(
            IStorageServiceFactory storageFactory,
            IAuthenticatedApiClientServiceV2 apiService,
            IErrorService errorService,
            IMapper mapper,
            IAuthenticationService authenticationService)
        {
            // Local storage is chosen here, so the token lives in that storage rather than in this
            // instance.
            storageService = storageFactory.GetStorageService(StorageType.Local);
            this.apiService = apiService;
            this.errorService = errorService;
            this.mapper = mapper;
            this.authenticationService = authenticationService;

            // Subscribing here ties the token's lifetime to the main session; the handler stays
            // attached until Dispose runs.
            authenticationService.LoginStateChanged += OnLoginStateChanged;
        }

        public void Dispose()
        {
            // Detaching lets this instance be released and stops it reacting to later login state
            // changes.
            authenticationService.LoginStateChanged -= OnLoginStateChanged;
        }

        private async Task OnLoginStateChanged(IAuthenticationService.LoginStateChangeType changeType)
        {
            // Either kind of logout clears the token; a login leaves it in place.
            if (changeType is IAuthenticationService.LoginStateChangeType.AfterForcedLogout or IAuthenticationService.LoginStateChangeType.AfterNormalLogoutCall)
            {
                await storageService.RemoveItem(EESZT_TOKEN_STORAGE_KEY);
            }
        }

        public async Task<EesztUserToken> PasswordLogin(
            string password,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var request = new PasswordRequest
            {
                Password = password
            };

            // The login type argument becomes the third path segment, selecting the backend login
            // route.
            return await EesztLogin(request, PASSWORD_PATH, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<EesztUserToken> MotpLogin(
            string oneTimePassword,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var request = new EesztMotpLoginRequest
            {
                OneTimePassword = oneTimePassword
            };

            return await EesztLogin(request, MOTP_PATH, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<EesztUserToken> OtpLogin(
            string oneTimePassword,
            string password,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var request = new EesztOtpLoginRequest
            {
                OneTimePassword = oneTimePassword,
                Password = password
            };

            return await EesztLogin(request, OTP_PATH, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<string> EszigLoginInit(
            string organizationNickname,
            string redirectUrl,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var request = new EesztInitEszigLoginRequest
            {
                OrganizationNickname = organizationNickname,
                RedirectUrl = redirectUrl
            };


            // The resultFunction replaces the default conversion, turning the package response
            // into just its RID request string.
            var response = await apiService.SendAuthenticatedJsonRequest<EesztEszigRidPackageResponse, string>(
                HttpMethod.Post, new List<string> { ATH_PATH, EESZT_PATH, ESZIG_PATH, INIT_PATH }, request, resultFunction:
                    (result) => GetBackendResultRidRequestString(result));
            // Unlike the login routine, nothing is stored here, because init yields only the
            // request string needed for the next step.
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (!response.IsSuccessful || response.Data == null)
                return null;

            return response.Data;
        }

        public async Task<EesztUserToken> EszigLogin(
            string ridToken,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var request = new EesztEszigLoginRequest
            {
                RidToken = ridToken
            };

            return await EesztLogin(request, ESZIG_PATH, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        private async Task<EesztUserToken> EesztLogin(
            object body,
            string loginType,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // The body is typed as object so every login request type can share this routine.
            var response = await apiService.SendAuthenticatedJsonRequest<GetEesztTicketResponse, EesztUserToken>(
                HttpMethod.Post, new List<string> { ATH_PATH, EESZT_PATH, loginType, LOGIN_PATH }, body);
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (!response.IsSuccessful || response.Data == null)
                return null;

            var token = response.Data;
            // The token is saved only after a successful result with data, so a failed login
            // leaves any earlier token in place.
            await storageService.SetItem(EESZT_TOKEN_STORAGE_KEY, token);

            return token;
        }

        public async Task<bool> EesztLogout(
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // No body is sent; the response types mirror the login call, but only IsSuccessful is
            // used.
            var response = await apiService.SendAuthenticatedRequest<GetEesztTicketResponse, EesztUserToken>(
                HttpMethod.Post, new List<string> { ATH_PATH, EESZT_PATH, LOGOUT_PATH });
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (response.IsSuccessful)
            {
                // The stored token is removed only on success; after a failed logout it remains.
                await storageService.RemoveItem(EESZT_TOKEN_STORAGE_KEY);
                return true;
            }

            return false;
        }

        private BackendResult<string> GetBackendResultRidRequestString(BackendResultResponse<EesztEszigRidPackageResponse> result)
        {
            // Maps the raw response into the model-side result type, so its status fields carry
            // over to the string result built next.
            var convertedResult = mapper.Map<BackendResult<EesztEszigRidPackageResponse>>(result);
            // Builds a string-typed result with the same status that carries the RID request
            // string, which is null when Data is null; the cast yields null if the built result is
            // not a BackendResult of string.
            return BackendResult.MakeGenericBackendResult(convertedResult, typeof(string), convertedResult.Data?.RidRequestString) as BackendResult<string>;
        }
    }
}
