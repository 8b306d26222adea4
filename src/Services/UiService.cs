/*
 * Holds the UI settings for the scope the user has selected. Callers list scopes and scope types,
 * then call SetCurrentScope, which stores the scope and replaces the models dictionary with module
 * settings loaded from the backend; Models exposes that dictionary read-only. A Neutral scope
 * loads the merged configuration, while other scope types query the ui endpoint filtered by scope
 * type, optional scope id and optional role. ClearCurrentScope empties the settings but leaves
 * CurrentScope unchanged.
 */
using Velranex.Core.Dtos.UI;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.Const;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    public class UiService : IUiService
    {
        private const string UI_PATH_PART = "ui";
        private const string SCOPES_PATH_PART = "scopes";
        private const string SCOPE_TYPES_PATH_PART = "scope_types";
        private const string MERGED_PATH_PART = "merged";

        private readonly IErrorService errorService;
        private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;

        /// <summary>
        /// Each read returns the current field, so after SetCurrentScope replaces it, Models
        /// reflects the new dictionary.
        /// </summary>
        public IReadOnlyDictionary<string, UiSettingsModel> Models => models;

        /// <summary>
        /// Starts as an empty ScopeSummary so reads before any scope is chosen do not return null.
        /// </summary>
        public ScopeSummary CurrentScope { get; private set; } = new();

        private Dictionary<string, UiSettingsModel> models = new();

        public UiService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService)
        {
            this.authenticatedApiClientService = authenticatedApiClientService;
            this.errorService = errorService;
        }


        public async Task<List<Shared.UI.UIScopeType>> GetAvailableScopeTypes
        (
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // The DTO and model types are the same here, so the client maps the list onto itself.
            var response = await authenticatedApiClientService.SendAuthenticatedRequest<List<Shared.UI.UIScopeType>, List<Shared.UI.UIScopeType>>
            (
                HttpMethod.Get,
                new() { UI_PATH_PART, SCOPE_TYPES_PATH_PART }
            );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.Data;
        }

        public async Task<List<ScopeSummary>> GetAvailableScopes
        (
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            var response = await authenticatedApiClientService.SendAuthenticatedRequest<List<ScopeSummaryResponse>, List<ScopeSummary>>
            (
                HttpMethod.Get,
                new() { UI_PATH_PART, SCOPES_PATH_PART }
            );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.Data;
        }

        public async Task SetCurrentScope(ScopeSummary scope)
        {
            // The scope is stored before loading, so CurrentScope already shows the new scope
            // while its settings load; scope must not be null, because the next line dereferences
            // it.
            CurrentScope = scope;

            // No callbacks are passed, so the caller sees a failed load only as an empty settings
            // dictionary.
            models = await GetUiConfig(CurrentScope.ScopeType, CurrentScope.ScopeId, CurrentScope.RoleId);
        }

        public void ClearCurrentScope()
        {
            // Only the settings are cleared; CurrentScope keeps the last selected scope.
            models.Clear();
        }


        private async Task<Dictionary<string, UiSettingsModel>> GetUiConfig
        (
            Shared.UI.UIScopeType scopeType,
            string scopeId = null,
            string roleId = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // A Neutral scope skips the filtered query and uses the merged endpoint; a null result
            // from it becomes an empty dictionary.
            if (scopeType == Shared.UI.UIScopeType.Neutral)
            {
                return await GetMergedUiConfig() ?? new();
            }

            // Filter keys come from the UIApiQueryKeys member names, so this key is the text
            // "Scope".
            QueryObject query = new QueryObject().AddFilter(nameof(UIApiQueryKeys.Scope), scopeType);

            if (scopeId != null)
            {
                query = query.AddFilter(nameof(UIApiQueryKeys.ScopeId), scopeId);
            }

            if (roleId != null)
            {
                // The role goes in a one-element array with Contains, so settings match when their
                // role list includes this role.
                query = query.AddFilter(nameof(UIApiQueryKeys.RoleIds), new string[] { roleId }, FilterType.Contains);
            }


            var response = await authenticatedApiClientService
                .SendAuthenticatedRequest<List<UiSettingsResponse>, List<UiSettings>>
                (
                    HttpMethod.Get,
                    new() { UI_PATH_PART },
                    queryParams: query.GetQueryParams()
                );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // When several settings entries match, only the first one's module settings are used,
            // and no match gives an empty dictionary.
            if (response.IsSuccessful && response.Data != null && response.Data.Count > 0)
            {
                return response.Data.First().ModuleSettings;
            }

            return new();
        }

        private async Task<Dictionary<string, UiSettingsModel>> GetMergedUiConfig
        (
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // Each key's raw JToken is mapped by the client into a UiSettingsModel; the result may
            // be null, which the caller replaces with an empty dictionary.
            var response = await authenticatedApiClientService
                .SendAuthenticatedRequest<Dictionary<string, JToken>, Dictionary<string, UiSettingsModel>>
                (
                    HttpMethod.Get,
                    new() { UI_PATH_PART, MERGED_PATH_PART }
                );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.Data;
        }
    }
}
