/*
 * Declares login, logout and token retrieval. It raises LoginStateChanged with the cause of each
 * change: after a login, after a forced logout or after a normal logout call.
 * CallLoginStateChangedEvent lets a caller raise that event. UserLoggedOutManually tells a manual
 * logout apart.
 */
using System.Threading.Tasks;
using Velranex.Core.Models.Authentication;

namespace Velranex.Core.Interfaces.Services
{
    public interface IAuthenticationService
    {
        enum LoginStateChangeType
        {
            AfterLogin,
            AfterForcedLogout,
            AfterNormalLogoutCall
        }

        /// <summary>
        /// Handlers return a Task, so raising the event can await them.
        /// </summary>
        delegate Task LoginStateChangedArgs(LoginStateChangeType changeType);

        event LoginStateChangedArgs LoginStateChanged;

        bool UserLoggedOutManually { get; }
        Task<LoginToken> GetLoginToken();
        /// <summary>
        /// validity, rememberMe and firebaseToken are optional; the example passes only a username,
        /// password and an onLogicError callback.
        /// </summary>
        Task<LoginToken> Login(string username, string password, int? validity = null, bool rememberMe = false, string firebaseToken = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> Logout(bool forcedLogout, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task CallLoginStateChangedEvent(IAuthenticationService.LoginStateChangeType changeType);
    }
}
