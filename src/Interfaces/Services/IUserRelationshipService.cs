/*
 * CRUD service contract for UserRelationship, plus one extra list read whose results come with
 * user and type data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// GetWithUserData takes the same optional QueryObject and four result callbacks as the other
    /// list reads.
    /// </summary>
    public interface IUserRelationshipService : ICrudService<Models.UserRelationship.UserRelationship>
    {
        /// <summary>
        /// Relationships with their users and type filled in.
        /// </summary>
        Task<List<Models.UserRelationship.UserRelationship>> GetWithUserData(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
