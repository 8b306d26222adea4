/*
 * Declares the contract that routes a BackendResult to one of four callback kinds: success, logic
 * error, syntax error and unspecified error.
 */
using System.Threading.Tasks;
using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    public interface IErrorService
    {
        /// <summary>
        /// Static defaults, one per callback kind, shared by every implementer rather than held per
        /// instance.
        /// </summary>
        static BackendResultDelegate DefaultSuccessProcessor { get; set; }
        static BackendResultDelegate DefaultLogicErrorProcessor { get; set; }
        static BackendResultDelegate DefaultSyntaxErrorProcessor { get; set; }
        static BackendResultDelegate DefaultUnspecifiedErrorProcessor { get; set; }

        Task ProcessCallbacks(BackendResult response, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
