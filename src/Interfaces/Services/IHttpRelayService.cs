/*
 * Fetches a URL asynchronously and returns the body as a string, reporting the outcome through the
 * four optional result callbacks.
 */
using System.Threading.Tasks;

namespace Velranex.Core.Interfaces.Services
{
    public interface IHttpRelayService
    {
        Task<string> Get(string url, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
