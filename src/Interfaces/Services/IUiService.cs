/*
 * Holds the UI settings models by key and the current scope, and fetches the scope types and
 * scopes available through backend calls with the usual four callbacks. SetCurrentScope is
 * asynchronous while ClearCurrentScope is not.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Models.UI;

namespace Velranex.Core.Interfaces.Services
{
    public interface IUiService
    {
        /// <summary>
        /// The module settings types that UI settings are read into, matched by type name.
        /// </summary>
        static List<Type> ModelTypes { get; } = new();

        /// <summary>
        /// Read-only to callers; each string key maps to one UiSettingsModel.
        /// </summary>
        IReadOnlyDictionary<string, UiSettingsModel> Models { get; }
        ScopeSummary CurrentScope { get; }
        Task<List<Shared.UI.UIScopeType>> GetAvailableScopeTypes(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<List<ScopeSummary>> GetAvailableScopes(BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task SetCurrentScope(ScopeSummary scope);
        void ClearCurrentScope();
    }
}
