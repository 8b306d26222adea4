/*
 * Provides create, read, update and delete for user creation packages through the generic
 * CrudService base, which maps between the request and response DTOs and the model. The only thing
 * this class adds is the backend path, supplied through ModelsToPaths.
 */
using AutoMapper;
using Velranex.Core.Dtos.UserCreationPackage.Request;
using Velranex.Core.Dtos.UserCreationPackage.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UserCreationPackage;
using System;
using System.Collections.Generic;

namespace Velranex.Core.Implementations.Services
{
    public class UserCreationPackageService : CrudService<UserCreationPackage, UserCreationPackageRequest, UserCreationPackageResponse>, IUserCreationPackageService
    {
        private const string USER_CREATION_PACKAGE_PATH = "user_creation_package";


        /// <summary>
        /// A new dictionary is built on each access; it maps the model type to its endpoint path.
        /// </summary>
        protected override Dictionary<Type, string> ModelsToPaths => new()
        {
            { typeof(UserCreationPackage), USER_CREATION_PACKAGE_PATH},
        };


        public UserCreationPackageService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService, IMapper mapper) :
        base(authenticatedApiClientService, errorService, mapper)
        {
        }
    }
}
