/*
 * Fetches the registration fields for a registration code, each a UserCreationField with a
 * Required flag, as an asynchronous list reported through the four optional result callbacks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Models.User.Registration;

namespace Velranex.Core.Interfaces.Services
{
    public interface IRegistrationPackageService
    {
        Task<List<RegistrationPackageField>> GetRegistrationFields(string registrationCode, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
