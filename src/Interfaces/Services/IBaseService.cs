/*
 * Declares reads of base catalogues, each chosen in one of three ways: by a generic EntityBase
 * type, by a runtime Type, or by name. GetBase and GetPublicBase have matching overloads. Every
 * read takes an optional QueryObject and the four optional outcome callbacks, and returns a list.
 * The example reads County through GetBase<T> after login.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    public interface IBaseService
    {
        /// <summary>
        /// The list of types the service treats as bases, the candidates for a lookup by type or
        /// name.
        /// </summary>
        List<Type> BaseTypes { get; }
        /// <summary>
        /// The result is a nullable Type, so a name that matches no base can yield null.
        /// </summary>
        Task<Type?> GetBaseTypeByName(string baseName);
        /// <summary>
        /// The Type and name overloads return EntityBase items, so callers cast to the concrete
        /// model themselves.
        /// </summary>
        Task<List<EntityBase>> GetBase(Type baseType, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
        Task<List<T>> GetBase<T>(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null) where T : EntityBase;
        Task<List<EntityBase>> GetBase(string baseName, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
        /// <summary>
        /// Counterparts of GetBase, with the same three ways of choosing a base and the same
        /// optional query and callbacks.
        /// </summary>
        Task<List<EntityBase>> GetPublicBase(Type baseType, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
        Task<List<T>> GetPublicBase<T>(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null) where T : EntityBase;
        Task<List<EntityBase>> GetPublicBase(string baseName, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
