/*
 * Declares logins that each yield an EesztUserToken: by password, by one-time password alone
 * (MotpLogin), by one-time password plus password (OtpLogin), or through EszigLoginInit and
 * EszigLogin. EesztLogout ends the session and returns a bool. Each call takes the four optional
 * outcome callbacks.
 */
using System.Threading.Tasks;
using Velranex.Core.Models.Eeszt;

namespace Velranex.Core.Interfaces.Services
{
    public interface IEesztAuthenticationService
    {
        Task<EesztUserToken> PasswordLogin(string password, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<EesztUserToken> MotpLogin(string oneTimePassword, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<EesztUserToken> OtpLogin(string oneTimePassword, string password, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Returns a string rather than a token; of this pair, only EszigLogin yields an
        /// EesztUserToken, taking a ridToken.
        /// </summary>
        Task<string> EszigLoginInit(string organizationNickname, string redirectUrl, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Takes a ridToken string and returns the EesztUserToken for it.
        /// </summary>
        Task<EesztUserToken> EszigLogin(string ridToken, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> EesztLogout(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
