/*
 * Fetches the fields required for a registration code, mapping the response DTOs to
 * RegistrationPackageField models. The request goes through the plain API client rather than the
 * authenticated one, with the code as the last path segment. Callbacks run first, and the method
 * then returns a list that is never null.
 */
using AutoMapper;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.User.Registration;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    public class RegistrationPackageService : IRegistrationPackageService
    {
        private const string REG_PACK_PATH = "registration_package";
        private const string REQUIRED_FIELDS_PATH = "fields";

        private readonly IApiClientServiceV2 apiClientService;
        private readonly IErrorService errorService;
        private readonly IMapper mapper;

        public RegistrationPackageService(IApiClientServiceV2 apiClientService, IErrorService errorService, IMapper mapper)
        {
            this.apiClientService = apiClientService;
            this.errorService = errorService;
            this.mapper = mapper;
        }


        public async Task<List<RegistrationPackageField>> GetRegistrationFields
        (
            string registrationCode,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // The registration code becomes the final segment, so code "X" requests
            // registration_package, fields, X.
            BackendResult<List<RegistrationPackageField>> response = await apiClientService
                .SendRequest<List<RegistrationPackageFieldResponse>, List<RegistrationPackageField>>
                (
                    HttpMethod.Get,
                    new() { REG_PACK_PATH, REQUIRED_FIELDS_PATH, registrationCode }
                );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // A failed call or null data gives an empty list, so callers can tell failure from "no
            // fields" only through the callbacks.
            return response.Data ?? new List<RegistrationPackageField>();
        }
    }
}
