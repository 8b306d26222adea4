/*
 * Wraps the backend's user endpoints for the client: accounts, profiles, preferences, profile
 * pictures, passwords and registration. Each public method builds a request path from the constant
 * segments below, plus an id where needed, and sends it through one of two API clients. Every
 * sending method passes the result to the error service, so the caller's optional callbacks run,
 * and then reduces it to a plain value: data, an empty list, 0, null, false or an empty string.
 * The "Own" variants first resolve the current user through GetOwnUser, which needs a login token
 * and keeps the resolved user in local storage. Profile pictures fall back first to a default
 * image on the site and then to an inline SVG.
 */
namespace Velranex.Core.Implementations.Services
{
    using Velranex.Core.Implementations.Helpers;
    using Velranex.Core.Interfaces.Services;
    using Velranex.Core.Models.Authentication;
    using Velranex.Core.Models.General;
    using Velranex.Core.Models.Technical.Query;
    using Velranex.Core.Models.User;
    using Velranex.Core.Models.User.Preferences;
    using Velranex.Core.Models.User.Profile;
    using Velranex.Core.Models.User.Registration;
    using Velranex.Core.Dtos.User.Request;
    using Velranex.Core.Dtos.User.Response;
    using Velranex.Core.Shared.User;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using AutoMapper;

    /// <summary>
    /// Most calls go through the authenticated client; the password change, token change,
    /// change-link request and self-registration calls use the plain client.
    /// </summary>
    public class UserService : IUserService
    {
        /// <summary>
        /// Path segments are passed as a list, so a reset for user 42 sends the segments
        /// USER_PATH_PART, RESET_PASSWORD and "42".
        /// </summary>
        private const string USER_PATH_PART = "user";

        private const string PROFILE_PATH_PART = "user_profile";

        private const string PREFERENCES_PATH_PART = "user_preferences";

        private const string CHANGE_PASSWORD = "change_password";

        private const string CHANGE_PASSWORD_TOKEN = "change_password_token";

        private const string REQUEST_PASSWORD_CHANGE_LINK = "request_password_change_link";

        private const string COMM = "comm";

        private const string REGISTRATION = "registration";

        private const string BASE_DATA = "base_data";

        private const string PATH_COUNT = "count";

        private const string RESET_PASSWORD = "reset_password";

        private const string USER_REGISTRATION = "user_registration";

        private const string USERNAME = "username";

        /// <summary>
        /// Local storage key for the copy of the current user that GetOwnUser reads and rewrites.
        /// </summary>
        private const string OWNUSER_STORAGEKEY = "ownUser";

        /// <summary>
        /// Appended straight to SiteBaseAddress with no separator, so the base address must end
        /// with a slash for the URL to resolve.
        /// </summary>
        private const string DEFAULT_PROFILE_PIC_PATH = "Images/default_profile_pic.png";

        /// <summary>
        /// Inline SVG returned as UTF-8 bytes when the default picture cannot be fetched; it pairs
        /// with FALLBACK_PROFILE_PICT_TYPE.
        /// </summary>
        private const string FALLBACK_PROFILE_PICT =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\" width=\"600\" height=\"600\" fill=\"white\"><defs><clipPath id=\"circular-border\"><circle cx=\"300\" cy=\"300\" r=\"280\" /></clipPath><clipPath id=\"avoid-antialiasing-bugs\"><rect width=\"100%\" height=\"498\" /></clipPath></defs><circle cx=\"300\" cy=\"300\" r=\"280\" fill=\"black\" clip-path=\"url(#avoid-antialiasing-bugs)\" /><circle cx=\"300\" cy=\"230\" r=\"115\" /><circle cx=\"300\" cy=\"550\" r=\"205\" clip-path=\"url(#circular-border)\" /></svg>";

        private const string FALLBACK_PROFILE_PICT_TYPE = "image/svg+xml";

        private readonly ClinSysConfiguration environment;

        private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;

        private readonly IApiClientServiceV2 apiClientService;

        private readonly IStorageService storageService;

        private readonly IAuthenticationService authenticationService;

        private readonly IAttachmentService attachmentService;

        private readonly IErrorService errorService;
        
        private readonly IMapper mapper;
        
        public UserService(
            ClinSysConfiguration environment,
            IAuthenticatedApiClientServiceV2 authenticatedApiClientService,
            IApiClientServiceV2 apiClientService,
            IStorageServiceFactory storageFactory,
            IAttachmentService attachmentService,
            IAuthenticationService authenticationService,
            IErrorService errorService,
            IMapper mapper)
        {
            this.environment = environment;
            this.authenticatedApiClientService = authenticatedApiClientService;
            this.apiClientService = apiClientService;
            // Storage is fixed to the local store at construction, so the cached own user lives
            // there for the life of this service.
            this.storageService = storageFactory.GetStorageService(StorageType.Local);
            this.authenticationService = authenticationService;
            this.attachmentService = attachmentService;
            this.errorService = errorService;
            this.mapper = mapper;
        }

        /// <summary>
        /// Maps the domain object to a UserRequest DTO and posts it to the user path. Unlike most
        /// methods here, response.Data is returned after the callbacks without checking
        /// IsSuccessful.
        /// </summary>
        public async Task<Models.User.User> CreateUser(CreateUser user, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            UserRequest dto = this.mapper.Map<UserRequest>(user);
            var response = await this.authenticatedApiClientService.SendAuthenticatedJsonRequest<UserResponse, Models.User.User>(HttpMethod.Post, new List<string>() { USER_PATH_PART }, dto);
            await this.errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return response.Data;
        }

        /// <summary>
        /// Resolves the user that owns the current login token, serving it from local storage when
        /// possible and querying the backend otherwise.
        /// </summary>
        public async Task<Models.User.User> GetOwnUser(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            LoginToken loginToken = await this.authenticationService.GetLoginToken();

            // With no token the session is ended through Logout(true) and null is returned; no
            // request is sent and no callback runs.
            if (loginToken == null)
            {
                await this.authenticationService.Logout(true);
                return null;
            }

            Models.User.User ownUser = await this.storageService.GetItem<Models.User.User>(OWNUSER_STORAGEKEY);

            // The stored copy is reused only if it belongs to the token's owner. A user left over
            // from another login, for example after switching accounts, is ignored and fetched
            // again.
            if (ownUser?.EntryId == loginToken.OwnerId)
            {
                return ownUser;
            }

            // Queries the user list filtered to the owner id, so at most the matching entries come
            // back through GetUsers.
            QueryObject qo = new QueryObject().AddFilter(nameof(Models.User.User.EntryId), loginToken.OwnerId);
            List<Models.User.User> users = await this.GetUsers(qo, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // GetUsers returns an empty list rather than null on failure, so this check covers
            // both no match and a failed request, and the cache is left unchanged.
            if (users.Count == 0)
            {
                return null;
            }

            Models.User.User user = users[0];
            // The first match overwrites whatever was stored under the key, so later calls with
            // the same token skip the request.
            await storageService.SetItem(OWNUSER_STORAGEKEY, user);
            return user;
        }

        public async Task<UserProfile> GetUserProfile(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The path carries no id segment, unlike the overload below that appends the user id.
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest<UserProfileResponse, UserProfile>(HttpMethod.Get, new List<string>() { PROFILE_PATH_PART });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError); 
            
            if (result.IsSuccessful && result.Data != null)
            {
                return result.Data;
            }

            return null;
        }

        public async Task<UserProfile> GetUserProfile(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest<UserProfileResponse, UserProfile>(HttpMethod.Get, new List<string>() { PROFILE_PATH_PART, userId.ToString() });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (result.IsSuccessful && result.Data != null)
            {
                return result.Data;
            }

            return null;
        }

        public async Task<bool> UpdateUserProfile(UserProfile oldProfile, UserProfile newProfile, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Only the logic and syntax error callbacks are passed to the lookup, so onSuccess and
            // onUnspecifiedError fire only for the update request itself.
            var ownUser = await this.GetOwnUser(onLogicError: onLogicError, onSyntaxError: onSyntaxError);

            if (ownUser == null)
            {
                return false;
            }

            return await this.UpdateUserProfile(ownUser, oldProfile, newProfile, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<bool> UpdateUserProfile(Models.User.User user, UserProfile oldProfile, UserProfile newProfile, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Reduces the user to its EntryId; user must not be null here, because it is
            // dereferenced without a check.
            return await this.UpdateUserProfile(user.EntryId, oldProfile, newProfile, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<bool> UpdateUserProfile(int userId, UserProfile oldProfile, UserProfile newProfile, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // A null old profile becomes an empty one, so every property of newProfile that
            // differs from a fresh UserProfile ends up in the patch.
            oldProfile = oldProfile ?? new UserProfile();

            // Builds a name-to-value map of the properties that differ between the two profiles.
            // EntryId is handed to the generator in the expression list, and the id itself travels
            // in the path.
            Dictionary<string, object> differenceData = ObjectDiffGenerator.GetChangedProperties(
                oldProfile,
                newProfile,
                new List<System.Linq.Expressions.Expression<Func<UserProfile, object>>>()
                {
                    x => x.EntryId
                });

            // PATCH sends only the changed properties. An empty map still results in a request.
            var result = await this.authenticatedApiClientService.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string>() { PROFILE_PATH_PART, userId.ToString() }, differenceData);
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<List<Models.User.User>> GetUsers(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // A null query sends no query parameters, because query?.GetQueryParams() yields null.
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest<List<UserResponse>, List<Models.User.User>>(HttpMethod.Get, new List<string>() { USER_PATH_PART }, null, query?.GetQueryParams());
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // Failures and null data both become an empty list, so callers such as GetOwnUser can
            // read Count without a null check.
            return result.IsSuccessful && result.Data != null
                ? result.Data
                : new List<Models.User.User>();
        }

        public async Task<int> GetUsersCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The count path sits under the user path and accepts the same filters as GetUsers.
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest<int, int>(HttpMethod.Get, new List<string>() { USER_PATH_PART, PATH_COUNT }, null, query?.GetQueryParams());
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // A failed request returns 0, which looks the same as a real empty result; only the
            // callbacks tell them apart.
            return result.IsSuccessful
                ? result.Data
                : 0;
        }

        public async Task<UserPreferences> GetOwnUserPreferences(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // As in the other Own methods, a failed lookup returns early, and only the error
            // callbacks passed here see the lookup's result.
            var user = await this.GetOwnUser(onLogicError: onLogicError, onSyntaxError: onSyntaxError);

            if (user == null)
            {
                return null;
            }

            return await this.GetUserPreferences(user.EntryId, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<UserPreferences> GetUserPreferences(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest<UserPreferencesResponse, UserPreferences>(HttpMethod.Get, new List<string>() { PREFERENCES_PATH_PART, userId.ToString() });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);


            // Both a failed request and a successful one without data return null.
            if (result.IsSuccessful && result.Data != null)
            {
                return result.Data;
            }

            return null;
        }

        public async Task<bool> SetOwnLanguagePreferences(string languageKey, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var user = await this.GetOwnUser(onLogicError: onLogicError, onSyntaxError: onSyntaxError);

            if (user == null)
            {
                return false;
            }

            return await this.SetLanguagePreferences(user.EntryId, languageKey, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<bool> SetLanguagePreferences(int userId, string languageKey, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The body holds only the PreferredLanguage key; notification settings go to the same
            // path under a separate key.
            var result = await this.authenticatedApiClientService.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string>() { PREFERENCES_PATH_PART, userId.ToString() }, new Dictionary<string, string>() { { "PreferredLanguage", languageKey } });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<bool> SetOwnNotificationPreferences(NotificationSettings preferences, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var user = await this.GetOwnUser(onLogicError: onLogicError, onSyntaxError: onSyntaxError);

            if (user == null)
            {
                return false;
            }

            return await this.SetNotificationPreferences(user.EntryId, preferences, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        public async Task<bool> SetNotificationPreferences(int userId, NotificationSettings preferences, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Same path as the language call, but the body holds only the NotificationPreferences
            // key, with the settings object as its value.
            var result = await this.authenticatedApiClientService.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string>() { PREFERENCES_PATH_PART, userId.ToString() }, new Dictionary<string, object>()
            {
                { "NotificationPreferences", preferences }
            });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<(byte[] data, string mimeType)> GetProfilePicture(int profilePictureId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Downloads the attachment with the caller's callbacks, which therefore report the
            // download result, not the fallback.
            var (stream, fileName) = await this.attachmentService.DownloadFile(profilePictureId, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // A missing stream or a missing file name both switch to the default picture, because
            // the MIME type is derived from the name.
            if (stream == null || fileName == null)
            {
                return await GetDefaultProfilePicture();
            }

            // Disposing the downloaded stream here releases it once its bytes are copied into
            // memory.
            using (stream)
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                // The MIME type comes from the file name's extension; for example, "photo.jpg"
                // maps to "image/jpeg".
                return (memoryStream.ToArray(), MimeTypes.MimeTypeMap.GetMimeType(fileName));
            }
        }

        /// <summary>
        /// Fetches the site's default picture and falls back to the inline SVG. It takes no
        /// callbacks, so failures here are never reported to the caller.
        /// </summary>
        public async Task<(byte[] data, string mimeType)> GetDefaultProfilePicture()
        {
            // A fresh HttpClient per call, disposed with the response at the end of the method.
            using var client = new HttpClient();
            using var response = await client.GetAsync(this.environment.SiteBaseAddress + DEFAULT_PROFILE_PIC_PATH);

            // Only a non-success status reaches the fallback; exceptions thrown by the request
            // itself propagate to the caller.
            if (!response.IsSuccessStatusCode)
            {
                return (System.Text.Encoding.UTF8.GetBytes(FALLBACK_PROFILE_PICT), FALLBACK_PROFILE_PICT_TYPE);
            }

            var stream = await response.Content.ReadAsStreamAsync();

            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                // Splitting "Images/default_profile_pic.png" on '.' and taking the last part
                // passes the extension "png" to the MIME lookup.
                return (memoryStream.ToArray(), MimeTypes.MimeTypeMap.GetMimeType(DEFAULT_PROFILE_PIC_PATH.Split('.').Last()));
            }
        }

        public async Task<bool> ChangeUserPassword(PasswordChange body, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Sent through the plain client, with the domain object mapped to
            // PasswordChangeRequest first.
            var result = await this.apiClientService.SendJsonRequest(HttpMethod.Post, new List<string>() { USER_PATH_PART, CHANGE_PASSWORD }, this.mapper.Map<PasswordChange, PasswordChangeRequest>(body));
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<bool> ChangeUserPasswordToken(string tokenValue, string password, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The body pairs the token with the new password under the key names the endpoint
            // reads.
            var body = new Dictionary<string, string>()
                {
                    { "TokenValue", tokenValue },
                    { "NewPassword", password }
                };

            var result = await this.apiClientService.SendJsonRequest(HttpMethod.Post, new List<string>() { USER_PATH_PART, CHANGE_PASSWORD_TOKEN }, body);
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<bool> RequestChangeUserPassword(string username, string baseUrl, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // baseUrl is sent as UrlBase alongside the username. The path nests the link request
            // under the comm segment.
            var body = new Dictionary<string, string>()
                {
                    { "Username", username },
                    { "UrlBase", baseUrl }
                };

            var result = await this.apiClientService.SendJsonRequest(HttpMethod.Post, new List<string>() { USER_PATH_PART, COMM, REQUEST_PASSWORD_CHANGE_LINK }, body);
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<bool> Registration(SelfRegistration body, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // Self-registration goes through the plain client with a mapped request, unlike
            // UserRegistration, which uses the authenticated client.
            var result = await this.apiClientService.SendJsonRequest(HttpMethod.Post, new List<string>() { USER_PATH_PART, REGISTRATION }, this.mapper.Map<SelfRegistration, RegistrationRequest>(body));
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        /// <summary>
        /// Looks up one user's base data by id through the general base data query.
        /// </summary>
        public async Task<UserBaseData> GetUserBaseDataById(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            QueryObject query = QueryObject.CreateNew().AddFilter("EntryId", userId);
            List<UserBaseData> userBaseData = await this.GetUserBaseData(query, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // The list query has already run the callbacks for its own result, so nothing more is
            // reported when there is no match.
            if (userBaseData.Count == 0)
            {
                return null;
            }

            // More than one match is turned into a synthetic notAllowed result and passed through
            // the callbacks. The callbacks therefore run twice: once for the list request and once
            // for this result.
            if (userBaseData.Count > 1)
            {
                var multipleMatchesResult = new BackendResult<UserBaseData>()
                {
                    Data = null,
                    Result = Shared.General.ApiResult.notAllowed,
                    Type = Shared.General.ApiResultType.undefinedReason,
                };

                await this.errorService.ProcessCallbacks(multipleMatchesResult, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
                return null;
            }

            // Count is exactly one here, so Single cannot throw.
            return userBaseData.Single();
        }

        public async Task<List<UserBaseData>> GetUserBaseData(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest<List<UserBaseDataResponse>, List<UserBaseData>>(HttpMethod.Get, new List<string>() { USER_PATH_PART, BASE_DATA }, null, query?.GetQueryParams());
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);


            // As with GetUsers, a failure or null data yields an empty list, never null.
            return result.IsSuccessful && result.Data != null
                ? result.Data
                : new List<UserBaseData>();
        }

        public async Task<bool> DeleteUser(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // DELETE with the id in the path and no body.
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest(HttpMethod.Delete, new List<string>() { USER_PATH_PART, userId.ToString() });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<string> ResetPassword(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // A GET on the reset path with the user id returns a response whose NewPassword is
            // handed back to the caller.
            var result = await this.authenticatedApiClientService.SendAuthenticatedRequest<ResetPasswordResponse, ResetPassword>(HttpMethod.Get, new List<string>() { USER_PATH_PART, RESET_PASSWORD, userId.ToString() });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // A failure or null data returns an empty string, which the caller must treat as "no
            // password".
            return result.IsSuccessful && result.Data != null
                ? result.Data.NewPassword
                : string.Empty;
        }

        public async Task<bool> UserRegistration(UserRegistration body, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The body is sent as given, with no mapping, through the authenticated client.
            var result = await this.authenticatedApiClientService.SendAuthenticatedJsonRequest(HttpMethod.Post, new List<string>() { USER_PATH_PART, USER_REGISTRATION }, body);
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        public async Task<bool> EditUsername(int userId, string newUsername, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            // The user id goes in the body, not the path, unlike the other per-user calls. The
            // anonymous object serialises to UserId and NewUsername.
            var result = await this.authenticatedApiClientService.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string>() { USER_PATH_PART, USERNAME }, new { UserId = userId, NewUsername = newUsername });
            await this.errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }
    }
}
