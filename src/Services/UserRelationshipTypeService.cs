/*
 * Provides create, read, update and delete for relationship types through the generic CrudService
 * base. Its endpoint path is nested under the relationship path, as user_relationship/type.
 */
using AutoMapper;
using Velranex.Core.Dtos.UserRelationship;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UserRelationship;
using System;
using System.Collections.Generic;

namespace Velranex.Core.Implementations.Services
{
    public class UserRelationshipTypeService : CrudService<UserRelationshipType, UserRelationshipTypeRequest, UserRelationshipTypeResponse>, IUserRelationshipTypeService
    {
        private const string RELATION_PATH = "user_relationship";
        private const string TYPE_PATH = "type";

        /// <summary>
        /// The two segments are joined with a slash, giving user_relationship/type as the endpoint
        /// path.
        /// </summary>
        protected override Dictionary<Type, string> ModelsToPaths => new()
        {
            { typeof(UserRelationshipType), $"{RELATION_PATH}/{TYPE_PATH}" },
        };


        public UserRelationshipTypeService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService, IMapper mapper) : base(authenticatedApiClientService, errorService, mapper)
        {
        }
    }
}
