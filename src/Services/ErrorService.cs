/*
 * Routes a backend result to exactly one handler, choosing success, logic error, syntax error,
 * then unspecified error, in that order. For the chosen outcome a per-call delegate wins over the
 * shared default stored on the interface, and if neither is set nothing runs.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    /// <inheritdoc cref="IErrorService"/>
    public class ErrorService : IErrorService
    {
        /// <inheritdoc />
        public async Task ProcessCallbacks(
            BackendResult response,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // Try find callback function by priority
            // 1. Function specified directly when calling this method
            // 2. Default function set in the IErrorService interface
            if (response.IsSuccessful)
            {
                // Only one branch ever runs, so a result that is successful never reaches the
                // error handlers, whatever its other flags say.
                if (onSuccess != null)
                    await onSuccess(response);
                else if (IErrorService.DefaultSuccessProcessor != null)
                    await IErrorService.DefaultSuccessProcessor(response);
            }
            else if (response.IsLogicError)
            {
                if (onLogicError != null)
                    await onLogicError(response);
                else if (IErrorService.DefaultLogicErrorProcessor != null)
                    await IErrorService.DefaultLogicErrorProcessor(response);
            }
            else if (response.IsSyntaxError)
            {
                if (onSyntaxError != null)
                    await onSyntaxError(response);
                else if (IErrorService.DefaultSyntaxErrorProcessor != null)
                    await IErrorService.DefaultSyntaxErrorProcessor(response);
            }
            else
            {
                // Any unsuccessful result that is neither a logic nor a syntax error lands here.
                if (onUnspecifiedError != null)
                    await onUnspecifiedError(response);
                else if (IErrorService.DefaultUnspecifiedErrorProcessor != null)
                    await IErrorService.DefaultUnspecifiedErrorProcessor(response);
            }
        }
    }
}
