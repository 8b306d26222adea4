/*
 * Extends the generic relationship CRUD service with GetWithUserData, which loads relationships
 * and then fills in both users and the relationship type on each one. It does this with one
 * batched user query and one batched type query rather than a lookup per relationship. The user
 * and type services are injected for those two lookups.
 */
using AutoMapper;
using Velranex.Core.Dtos.UserRelationship;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.UserRelationship;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    public class UserRelationshipService : CrudService<UserRelationship, UserRelationshipRequest, UserRelationshipResponse>, IUserRelationshipService
    {
        private const string RELATION_PATH = "user_relationship";

        private readonly IUserService userService;
        private readonly IUserRelationshipTypeService relationshipTypeService;

        protected override Dictionary<Type, string> ModelsToPaths => new()
        {
            { typeof(UserRelationship), RELATION_PATH},
        };


        public UserRelationshipService(
            IAuthenticatedApiClientServiceV2 authenticatedApiClientService, 
            IErrorService errorService, 
            IMapper mapper,
            IUserService userService,
            IUserRelationshipTypeService relationshipTypeService
        ) : base(authenticatedApiClientService, errorService, mapper)
        {
            this.userService = userService;
            this.relationshipTypeService = relationshipTypeService;
        }


        public async Task<List<UserRelationship>> GetWithUserData
        (
            QueryObject query = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // Relies on the base Get returning a list, since Count is read right after.
            List<UserRelationship> relationships = await Get(query, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // Returning early avoids sending the two lookup queries with empty id lists.
            if (relationships.Count == 0)
            {
                return new List<UserRelationship>();
            }

            // Both ends of every relationship are gathered and duplicates dropped; relations (1,2)
            // and (2,3) give ids 1, 2 and 3 in one query.
            List<int> usersId = relationships
                .SelectMany(x => new List<int> { x.LowerId, x.UpperId })
                .Distinct()
                .ToList();

            // The same callbacks go to all three backend calls, so they can fire up to three times
            // per call of this method.
            List<UserBaseData> users = await GetUserDataByIdList(usersId, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            List<int> typesId = relationships.Select(x => x.TypeId).Distinct().ToList();

            List<UserRelationshipType> types = await GetTypeByIdList(typesId, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // The relationship objects are changed in place, so the returned list holds the same
            // instances that Get returned.
            return relationships
                .Select(relation =>
                {
                    // A user missing from the lookup result leaves LowerUser or UpperUser null
                    // instead of throwing.
                    relation.LowerUser = users.FirstOrDefault(u => u.EntryId == relation.LowerId);
                    relation.UpperUser = users.FirstOrDefault(u => u.EntryId == relation.UpperId);

                    relation.Type = types.FirstOrDefault(t => t.EntryId == relation.TypeId);

                    return relation;

                })
                .ToList();
        }



        private async Task<List<UserBaseData>> GetUserDataByIdList
        (
            List<int> userIdList,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            // Selects every user whose EntryId is in the list, in one request.
            QueryObject query = QueryObject.CreateNew().AddFilter("EntryId", userIdList, FilterType.In);

            return await userService.GetUserBaseData(query, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        private async Task<List<UserRelationshipType>> GetTypeByIdList
        (
            List<int> typeIdList,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null
        )
        {
            QueryObject query = QueryObject.CreateNew().AddFilter("EntryId", typeIdList, FilterType.In);

            // Loads the types through the injected type service using the same EntryId In filter.
            return await relationshipTypeService.Get(query, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }
    }
}
