/*
 * Provides create, read, update and delete for user roles through the generic CrudService base.
 * The model is served at the nested path user/role, built from the two path constants.
 */
using AutoMapper;
using Velranex.Core.Dtos.User.Request;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User;
using Velranex.Core.Models.Technical.Query;
using System;
using System.Collections.Generic;

namespace Velranex.Core.Implementations.Services
{
    public class UserRoleService : CrudService<UserRole, UserRoleRequest, UserRoleResponse>, IUserRoleService
    {
        private const string USER_PATH = "user";
        private const string ROLE_PATH = "role";

        /// <summary>
        /// Joined with a slash, the segments give user/role as the endpoint path for UserRole.
        /// </summary>
        protected override Dictionary<Type, string> ModelsToPaths => new()
        {
            { typeof(UserRole), $"{USER_PATH}/{ROLE_PATH}" },
        };


        public UserRoleService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService, IMapper mapper) :
            base(authenticatedApiClientService, errorService, mapper)
        {
        }
    }
}
