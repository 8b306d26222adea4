/*
 * Generic create, read, update, delete and count operations for one entity type against a REST
 * backend. Each call maps the model to its request DTO where a body is needed, builds path
 * segments starting from the entry ModelsToPaths holds for the model type, and sends the call
 * through the authenticated API client. It then passes the result to the error service so exactly
 * one success or error callback can run, and finally reduces the result to a plain return value.
 * Subclasses supply the type-to-path table and may add property names that updates must never
 * send.
 */
using AutoMapper;
using Velranex.Core.Dtos.General;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.General;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    /// <inheritdoc cref="ICrudService{TModel}"/>
    public abstract class CrudService<TModel, TRequest, TResponse> : ICrudService<TModel>
        where TModel : EntityBase
        where TRequest : RequestBase
        where TResponse : ResponseBase
    {
        /// <summary>
        /// Extra path segment after the entity path, so counts go to e.g. "items" then "count" when
        /// the model maps to "items".
        /// </summary>
        private const string COUNT_PATH = "count";

        /// <summary>
        /// Looked up by indexer on every call, so a model type missing from the table throws
        /// KeyNotFoundException before any request is sent.
        /// </summary>
        protected abstract Dictionary<System.Type, string> ModelsToPaths { get; }
        protected IAuthenticatedApiClientServiceV2 AuthenticatedApiClientService { get; }
        protected IErrorService ErrorService { get; }
        protected IMapper Mapper { get; }

        /// <summary>
        /// Property names that every update leaves out of the diff, on top of any per-call names;
        /// subclasses set this once, typically in their constructor.
        /// </summary>
        protected List<string> ExcludePropertiesOnUpdate { get; set; } = new();

        protected CrudService(
            IAuthenticatedApiClientServiceV2 authenticatedApiClientService,
            IErrorService errorService,
            IMapper mapper)
        {
            AuthenticatedApiClientService = authenticatedApiClientService;
            this.ErrorService = errorService;
            Mapper = mapper;
        }

        /// <inheritdoc />
        public virtual async Task<TModel> Create(
            TModel model,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // The body sent is the TRequest mapping of the model, while the typed result Data is a
            // TModel, so both mappings must be configured.
            var requestBody = Mapper.Map<TRequest>(model);

            // Callbacks run before the result is inspected, so a handler sees the failure even
            // though the caller only gets null back.
            var response = await AuthenticatedApiClientService.SendAuthenticatedJsonRequest<TResponse, TModel>(
                HttpMethod.Post, new List<string> { ModelsToPaths[typeof(TModel)] }, requestBody);
            await ErrorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (!response.IsSuccessful || response.Data == null)
                return null;

            return response.Data;
        }

        /// <inheritdoc />
        public virtual async Task<bool> Delete(
            int entryId,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // The entry id becomes its own path segment after the entity path; no body is sent.
            var response = await AuthenticatedApiClientService.SendAuthenticatedRequest(
                HttpMethod.Delete, new List<string> { ModelsToPaths[typeof(TModel)], entryId.ToString() });
            await ErrorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.IsSuccessful;
        }

        /// <inheritdoc />
        public virtual async Task<List<TModel>> Get(
            QueryObject query = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // A null query sends no query parameters, so the backend's unfiltered list is
            // requested.
            var response = await AuthenticatedApiClientService.SendAuthenticatedRequest<List<TResponse>, List<TModel>>(
                HttpMethod.Get, new List<string> { ModelsToPaths[typeof(TModel)] }, queryParams: query?.GetQueryParams());
            await ErrorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // Failure yields an empty list rather than null, so callers can enumerate the result
            // without a null check.
            if (!response.IsSuccessful || response.Data == null)
                return new();

            return response.Data;
        }

        /// <inheritdoc />
        public virtual async Task<TModel> GetById(
            int id,
            bool? showErrorOnNotFound = false,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // Reuses the list endpoint filtered on EntryId equal to the id instead of a per-id
            // path, so a missing entry comes back as a successful empty list.
            var query = new QueryObject().AddFilter("EntryId", id, FilterType.Equal);

            var response = await AuthenticatedApiClientService.SendAuthenticatedRequest<List<TResponse>, List<TModel>>(
                HttpMethod.Get, new List<string> { ModelsToPaths[typeof(TModel)] }, queryParams: query.GetQueryParams());

            // A null flag counts as false here, since only an explicit true passes the comparison.
            if (showErrorOnNotFound == true && response.IsSuccessful)
            {
                // A null Data makes the comparison false, so only a list that is present and empty
                // is turned into a not-found result.
                if (response.Data?.Count == 0)
                {
                    // Replaces the empty success with an error result carrying the entity's
                    // display name and the id, so the error callbacks fire instead of onSuccess.
                    response = new BackendResult<List<TModel>>
                    {
                        Result = ApiResult.entryNotFound,
                        Type = ApiResultType.error,
                        Parameters =
                        {
                            [ApiResultParameter.EntityName] = typeof(TModel).GetFriendlyName(),
                            [ApiResultParameter.EntityId] = id
                        }
                    };
                }
            }

            await ErrorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (!response.IsSuccessful || response.Data == null)
                return null;

            // If the filter matched several rows, only the first is returned.
            return response.Data.FirstOrDefault();
        }

        /// <inheritdoc />
        public virtual async Task<long> GetCount(
            QueryObject query = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var response = await AuthenticatedApiClientService.SendAuthenticatedRequest<long, long>(
                HttpMethod.Get, new List<string> { ModelsToPaths[typeof(TModel)], COUNT_PATH }, queryParams: query?.GetQueryParams());
            await ErrorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // The count is returned without checking IsSuccessful, so on failure the caller gets
            // whatever Data holds and must rely on the callbacks to tell failure from zero.
            return response.Data;
        }

        /// <inheritdoc />
        public virtual async Task<bool> Update(
            int entryId,
            TModel oldEntry,
            TModel newEntry,
            IEnumerable<Expression<System.Func<TModel, object>>> excludedProperties = null,
            IEnumerable<string> additionalExcludedProps = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // Delegates to the generic overload with this service's own model and request types.
            return await Update<TModel, TRequest>(entryId, oldEntry, newEntry, excludedProperties, additionalExcludedProps, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        /// <summary>
        /// Sends an update request to the backend
        /// </summary>
        /// <remarks>Is used when the currently used model and request types are not the same</remarks>
        /// <returns>True on success, else false</returns>
        protected async Task<bool> Update<TypeModel, TypeRequest>(
            int entryId,
            TypeModel oldEntry,
            TypeModel newEntry,
            IEnumerable<Expression<System.Func<TypeModel, object>>> excludedProperties = null,
            IEnumerable<string> additionalExcludedProps = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
            where TypeModel : EntityBase
            where TypeRequest : RequestBase
        {
            // Both entries are mapped to the request type first, so the diff compares exactly the
            // fields the backend accepts.
            var oldEntryRequest = Mapper.Map<TypeRequest>(oldEntry);
            var newEntryRequest = Mapper.Map<TypeRequest>(newEntry);

            // Exclusion expressions are written against the model type and must be translated into
            // request-type expressions before the diff can apply them.
            var mappedExcludedProperties = Mapper.Map<IEnumerable<Expression<System.Func<TypeRequest, object>>>>(excludedProperties);

            // Per-call names are appended to the service-wide list; a null additional list is
            // treated as empty.
            var changedProps = ObjectDiffGenerator.GetChangedProperties(
                oldEntryRequest,
                newEntryRequest,
                mappedExcludedProperties,
                ExcludePropertiesOnUpdate.Concat(additionalExcludedProps ?? new List<string>()));

            // Only the changed properties are sent as a PATCH to the entity path plus the entry
            // id, using the path for TypeModel rather than TModel, so that type also needs a table
            // entry.
            var response = await AuthenticatedApiClientService.SendAuthenticatedJsonRequest(
                HttpMethod.Patch, new List<string> { ModelsToPaths[typeof(TypeModel)], entryId.ToString() }, changedProps);
            await ErrorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.IsSuccessful;
        }
    }
}
