/*
 * Declares the operations on one EntityBase model type; every method takes the same four optional
 * outcome callbacks, for success, logic, syntax and unspecified errors.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Create, read, count, update and delete of one model type on its backend path.
    /// </summary>
    public interface ICrudService<TModel> where TModel : EntityBase
    {
        /// <summary>
        /// Returns the created model as a TModel.
        /// </summary>
        Task<TModel> Create(TModel model, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Removes the entry with entryId and reports success as a bool.
        /// </summary>
        Task<bool> Delete(int entryId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// The query is optional; null reads without one.
        /// </summary>
        Task<List<TModel>> Get(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// showErrorOnNotFound is a nullable bool that defaults to false.
        /// </summary>
        Task<TModel> GetById(int id, bool? showErrorOnNotFound = false, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Counts the entries matching the optional query and returns the count as a long.
        /// </summary>
        Task<long> GetCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        /// <summary>
        /// Takes both the old and the new entry, plus properties to leave out, given either as
        /// expressions over TModel such as x =&gt; x.Name or as plain names in
        /// additionalExcludedProps.
        /// </summary>
        Task<bool> Update(int entryId, TModel oldEntry, TModel newEntry, IEnumerable<Expression<System.Func<TModel, object>>> excludedProperties = null, IEnumerable<string> additionalExcludedProps = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
