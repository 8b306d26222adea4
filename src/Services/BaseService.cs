/*
 * Fetches lists of reference data from a backend with HTTP GET and returns them as model objects.
 * A static table pairs each response DTO type with its model type. A second table, built once by
 * reflection, gives each model type the path name read from its DTO's BaseNameAttribute. Callers
 * pick a list by model type, generic argument or that name; the name and generic overloads resolve
 * to a Type and pass it to one of two workers. One worker sends an authenticated request to
 * base/{name} and the other an unauthenticated one to base/public/{name}. Each runs the caller's
 * callbacks through the error service and returns the data, or an empty list on failure or an
 * unknown type.
 */
using AutoMapper;
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Dtos.Base;
using Velranex.Core.Dtos.Base.Eeszt;
using Velranex.Core.Dtos.Base.Neak;
using Velranex.Core.Dtos.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.Bases.Eeszt;
using Velranex.Core.Models.Bases.Neak;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    public class BaseService : IBaseService
    {
        #region Fields
        /// <summary>
        /// Keys are response DTO types and values are their model types. Lookups go both ways:
        /// forward by key while building the name table, and in reverse by value inside the request
        /// methods.
        /// </summary>
        private static readonly Dictionary<Type, Type> dtoModelPairs =
            new()
            {

                {typeof(AgeGroupRespoonse), typeof(AgeGroup)},
                {typeof(CountyResponse), typeof(County)},
                {typeof(DiseaseResponse), typeof(Disease)},
                {typeof(DiseaseGuideResponse), typeof(DiseaseGuide)},
                {typeof(ExerciseResponse), typeof(Exercise)},
                {typeof(MedicineResponse), typeof(Medicine)},
                {typeof(MedicineAgentResponse), typeof(MedicineAgent)},
                {typeof(ProcedureResponse), typeof(Procedure)},
                {typeof(SexResponse), typeof(Sex)},
                {typeof(ZipCodeResponse), typeof(ZipCodeBase)},

                {typeof(EesztBno10Response), typeof(EesztBno10)},
                {typeof(EesztCountryResponse), typeof(EesztCountry)},
                {typeof(EesztDosageTypeResponse), typeof(EesztDosageType)},
                {typeof(EesztIsoResponse), typeof(EesztIso)},
                {typeof(EesztLegalTypeResponse), typeof(EesztLegalType)},
                {typeof(EesztMedicalDeviceResponse), typeof(EesztMedicalDevice)},
                {typeof(EesztMedicalDeviceFinanceResponse), typeof(EesztMedicalDeviceFinance)},
                {typeof(EesztMedicalDeviceSubsidizationResponse), typeof(EesztMedicalDeviceSubsidization)},
                {typeof(EesztMedicalDeviceSubsidizationCategoryResponse), typeof(EesztMedicalDeviceSubsidizationCategory)},
                {typeof(EesztPatientIdentifierTypeResponse), typeof(EesztPatientIdentifierType)},
                {typeof(EesztPrescriptionCategoryResponse), typeof(EesztPrescriptionCategory)},
                {typeof(EesztPrescriptionTypeResponse), typeof(EesztPrescriptionType)},
                {typeof(EesztProductTypeResponse), typeof(EesztProductType)},
                {typeof(EesztSexResponse), typeof(EesztSex)},
                {typeof(EesztPublicDoctorResponse), typeof(EesztPublicDoctor)},
                {typeof(EesztPuphaxDoctorResponse), typeof(EesztPuphaxDoctor)},
                {typeof(EesztLicensedHealthCareOrganisationResponse), typeof(EesztLicensedHealthCareOrganisation)},

                {typeof(NeakDocumentCodeResponse), typeof(NeakDocumentCode)},
                {typeof(NeakFinancialCodeResponse), typeof(NeakFinancialCode)},
                {typeof(NeakLegalTypeResponse), typeof(NeakLegalType)},
                {typeof(NeakMagistralFeeClassResponse), typeof(NeakMagistralFeeClass)},
                {typeof(NeakOrganizationResponse), typeof(NeakOrganization)},


            };
        /// <summary>
        /// Runs in the static initializer and depends on dtoModelPairs already existing, which
        /// textual field order guarantees; moving this field above it would make it read null.
        /// Every subclass of BaseResponse in that assembly must have an entry in dtoModelPairs and
        /// carry a BaseNameAttribute; otherwise the indexer or First() throws. Two DTOs mapped to
        /// the same model would make ToDictionary throw. Any such throw makes the class unusable.
        /// </summary>
        private static readonly Dictionary<Type, string> baseNamesByModelType = typeof(BaseResponse).Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(BaseResponse))).
            ToDictionary(x => dtoModelPairs[x], x => (x.GetCustomAttributes(typeof(BaseNameAttribute), false).First() as BaseNameAttribute)?.Name ?? string.Empty);
        /// <summary>
        /// Used only by GetBase(Type), so only the non-public endpoints carry authentication.
        /// </summary>
        private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;
        /// <summary>
        /// Used only by GetBaseWithMethod, which serves the public endpoints.
        /// </summary>
        private readonly IApiClientServiceV2 apiService;
        private readonly IErrorService errorService;
        /// <summary>
        /// First path segment shared by both endpoint families.
        /// </summary>
        private const string GET_BASE_ENDPOINT_PATH = "base";
        /// <summary>
        /// Second segment inserted only for the public endpoints, giving base/public/{name}.
        /// </summary>
        private const string GET_PUBLIC_PATH = "public";
        #endregion

        #region Properties
        /// <summary>
        /// Lists the model types, not the DTO types, and builds a new list on every read, so
        /// callers may change it freely.
        /// </summary>
        public List<Type> BaseTypes => baseNamesByModelType.Keys.ToList();
        #endregion

        #region Constructors
        public BaseService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IApiClientServiceV2 apiService, IErrorService errorService)
        {
            this.authenticatedApiClientService = authenticatedApiClientService;
            this.apiService = apiService;
            this.errorService = errorService;
        }
        #endregion

        /// <summary>
        /// Finishes synchronously and wraps the answer in a completed task. An unknown name yields
        /// null rather than an exception.
        /// </summary>
        public Task<Type?> GetBaseTypeByName(string baseName)
        {
            if (!baseNamesByModelType.ContainsValue(baseName))
                return Task.FromResult<Type?>(null);
            // Single throws if two DTOs declare the same base name, even though the ContainsValue
            // check above passed.
            var result = baseNamesByModelType.Single(x => x.Value == baseName).Key;
            return Task.FromResult<Type?>(result);
        }

        /// <summary>
        /// Accepts a model type such as County, not a DTO type. A type that isn't a value in
        /// dtoModelPairs returns an empty list at once, without a request and without calling any
        /// callback.
        /// </summary>
        public async Task<List<EntityBase>> GetBase(Type baseType, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            if (!dtoModelPairs.Values.Any(x => x == baseType))
                return new();
            var pathName = baseNamesByModelType[baseType];
            // Reverse lookup from model to DTO. For County this finds CountyResponse, and the path
            // becomes base/ followed by the name on CountyResponse's BaseNameAttribute.
            var dtoType = dtoModelPairs.First(x => x.Value == baseType).Key;
            // Both closed list types, for County List<CountyResponse> and List<County>, are passed
            // to the client because the element types are known only at run time.
            var dtoListType = typeof(List<>).MakeGenericType(dtoType);
            var listType = typeof(List<>).MakeGenericType(baseType);
            var result = await authenticatedApiClientService.SendAuthenticatedRequest(listType, dtoListType, httpMethod: HttpMethod.Get,
                                                                       path: new() { GET_BASE_ENDPOINT_PATH, pathName },
                                                                       requestHeaders: null, queryParams: query?.GetQueryParams());
            // The converter casts each element to EntityBase, so every model type in the table
            // must derive from EntityBase or the conversion fails.
            var response = new BackendResult<List<EntityBase>>(result, x => (x as System.Collections.IEnumerable).Cast<EntityBase>().ToList());
            // Callbacks run before the result is returned, so they see the outcome before the
            // caller does.
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            if (response.IsSuccessful && response.Data != null)
            {
                return response.Data;
            }
            // Failure and an empty result look the same to the caller; only the callbacks tell
            // them apart.
            return new();
        }
        public async Task<List<T>> GetBase<T>(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null) where T : EntityBase
        {
            // The cast to T succeeds because the elements were produced as instances of typeof(T).
            return (await GetBase(typeof(T), query, onSuccess: onSuccess, onLogicError: onLogicError, onSyntaxError: onSyntaxError, onUnspecifiedError: onUnspecifiedError)).Cast<T>().ToList();
        }
        /// <summary>
        /// Resolves the name through GetBaseTypeByName; an unknown name returns an empty list
        /// without a request or callbacks.
        /// </summary>
        public async Task<List<EntityBase>> GetBase(string baseName, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var baseType = await GetBaseTypeByName(baseName);
            if (baseType == null)
                return new();
            return await GetBase(baseType, query, onSuccess: onSuccess, onLogicError: onLogicError, onSyntaxError: onSyntaxError, onUnspecifiedError: onUnspecifiedError);
        }

        /// <summary>
        /// Passes a new path list on every call, which GetBaseWithMethod needs because it appends
        /// to the list it receives.
        /// </summary>
        public async Task<List<EntityBase>> GetPublicBase(Type baseType, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            return await GetBaseWithMethod(new() { GET_BASE_ENDPOINT_PATH, GET_PUBLIC_PATH }, baseType, query, onSuccess: onSuccess, onLogicError: onLogicError, onSyntaxError: onSyntaxError, onUnspecifiedError: onUnspecifiedError);
        }

        /// <summary>
        /// Same as the generic GetBase but against the public endpoint and without authentication.
        /// </summary>
        public async Task<List<T>> GetPublicBase<T>(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null) where T : EntityBase
        {
            return (await GetPublicBase(typeof(T), query, onSuccess: onSuccess, onLogicError: onLogicError, onSyntaxError: onSyntaxError, onUnspecifiedError: onUnspecifiedError)).Cast<T>().ToList();
        }
        /// <summary>
        /// Name lookup as in GetBase(string), then the public request path.
        /// </summary>
        public async Task<List<EntityBase>> GetPublicBase(string baseName, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var baseType = await GetBaseTypeByName(baseName);
            if (baseType == null)
                return new();
            return await GetPublicBase(baseType, query, onSuccess: onSuccess, onLogicError: onLogicError, onSyntaxError: onSyntaxError, onUnspecifiedError: onUnspecifiedError);
        }

        #region Helpers
        /// <summary>
        /// Mirrors GetBase(Type) but takes the leading path segments from the caller and sends the
        /// request through the unauthenticated client. The path list is changed in place, so a list
        /// reused across calls would collect one extra segment per call.
        /// </summary>
        private async Task<List<EntityBase>> GetBaseWithMethod(List<string> path, Type baseType, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            if (!dtoModelPairs.Values.Any(x => x == baseType))
                return new();
            var pathName = baseNamesByModelType[baseType];
            var dtoType = dtoModelPairs.First(x => x.Value == baseType).Key;
            var dtoListType = typeof(List<>).MakeGenericType(dtoType);
            var listType = typeof(List<>).MakeGenericType(baseType);
            // Appends the base name last. For County the path becomes base, public, then the name
            // from CountyResponse's attribute.
            path.Add(pathName);
            var result = await apiService.SendRequest(listType, dtoListType, httpMethod: HttpMethod.Get,
                                                                       path: path,
                                                                       requestHeaders: null, queryParams: query?.GetQueryParams());
            // Same conversion and EntityBase requirement as in GetBase(Type).
            var response = new BackendResult<List<EntityBase>>(result, x => (x as System.Collections.IEnumerable).Cast<EntityBase>().ToList());
            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            if (response.IsSuccessful && response.Data != null)
            {
                return response.Data;
            }
            // Any unsuccessful or data-less response gives an empty list after the callbacks have
            // run.
            return new();
        }
        #endregion
    }
}
