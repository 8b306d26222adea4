/*
 * Opens and closes a Neak session: NeakLogin returns a NeakLogin holding a token, and NeakLogout
 * takes that token string back and returns a bool.
 */
using System.Threading.Tasks;
using Velranex.Core.Models.Neak;

namespace Velranex.Core.Interfaces.Services
{
    public interface INeakAuthenticationService
    {
        Task<NeakLogin> NeakLogin(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> NeakLogout(string neakLoginToken, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
