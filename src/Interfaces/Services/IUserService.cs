/*
 * Declares the user account contract: creating and deleting users, reading users with their
 * profiles, preferences and base data, changing passwords and usernames, and registration. Every
 * call is asynchronous and ends with the same four optional BackendResultDelegate callbacks, null
 * by default. Calls named Own take no userId, while their counterparts take one; list reads take
 * an optional QueryObject and have matching count calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Preferences;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Models.User.Registration;

namespace Velranex.Core.Interfaces.Services
{
    public interface IUserService
    {
        /// <summary>
        /// Takes a CreateUser carrying a username and password, and returns the created User.
        /// </summary>
        Task<Models.User.User> CreateUser(CreateUser user, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<Models.User.User> GetOwnUser(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// One overload takes no id, the other a userId; both return a UserProfile.
        /// </summary>
        Task<UserProfile> GetUserProfile(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<UserProfile> GetUserProfile(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Profile updates take both the old and the new UserProfile and return a bool; the three
        /// overloads differ only in how the user is named: not at all, by User, or by userId.
        /// </summary>
        Task<bool> UpdateUserProfile(UserProfile oldProfile, UserProfile newProfile, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> UpdateUserProfile(Models.User.User user, UserProfile oldProfile, UserProfile newProfile, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> UpdateUserProfile(int userId, UserProfile oldProfile, UserProfile newProfile, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// GetUsers and GetUsersCount share the optional QueryObject; this count is an int, while
        /// ILogReaderService counts with a long.
        /// </summary>
        Task<List<Models.User.User>> GetUsers(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<int> GetUsersCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Returns UserPreferences, holding the preferred language key and NotificationSettings.
        /// </summary>
        Task<UserPreferences> GetOwnUserPreferences(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<UserPreferences> GetUserPreferences(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Language is set by a string key, the same kind of value as
        /// UserPreferences.PreferredLanguage.
        /// </summary>
        Task<bool> SetOwnLanguagePreferences(string languageKey, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> SetLanguagePreferences(int userId, string languageKey, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Takes NotificationSettings, which holds a single Enabled flag.
        /// </summary>
        Task<bool> SetOwnNotificationPreferences(NotificationSettings preferences, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> SetNotificationPreferences(int userId, NotificationSettings preferences, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Password change by body: PasswordChange carries the username with the old and the new
        /// password.
        /// </summary>
        Task<bool> ChangeUserPassword(PasswordChange body, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Password change by token: a token value and the new password, with no old password in
        /// the call.
        /// </summary>
        Task<bool> ChangeUserPasswordToken(string tokenValue, string password, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Takes a username and a baseUrl string and returns a bool.
        /// </summary>
        Task<bool> RequestChangeUserPassword(string username, string baseUrl, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// SelfRegistration carries a registration code with required and optional field values
        /// keyed by UserCreationField; GetRegistrationFields in IRegistrationPackageService returns
        /// fields for a code with a Required flag that mirrors this split.
        /// </summary>
        Task<bool> Registration(SelfRegistration body, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Returns UserBaseData, an entity carrying only an EntryId and a Username, by id here or
        /// as a queried list below.
        /// </summary>
        Task<UserBaseData> GetUserBaseDataById(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<List<UserBaseData>> GetUserBaseData(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> DeleteUser(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Unlike the other single-user actions, which return bool, ResetPassword returns a string.
        /// </summary>
        Task<string> ResetPassword(int userId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Takes a username and password like CreateUser, but returns a bool rather than a User.
        /// </summary>
        Task<bool> UserRegistration(UserRegistration body, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Changes the Username of the user with the given userId, returning a bool.
        /// </summary>
        Task<bool> EditUsername(int userId, string newUsername, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
