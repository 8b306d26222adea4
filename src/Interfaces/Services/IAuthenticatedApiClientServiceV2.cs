/*
 * Declares the same nine request shapes as the plain API client, for calls made as the logged-in
 * user: no body, a JSON body or bytes, each in a generic, Type-based or untyped overload. The
 * example builds it from a plain client and the authentication service. Signatures match the plain
 * client's one for one, so moving a call between the two clients only changes the method name.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Velranex.Core.Dtos.General;
using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    public interface IAuthenticatedApiClientServiceV2
    {
        /// <summary>
        /// TResponse is the shape read from the backend and TModel the shape handed back;
        /// resultFunction, when given, maps one to the other.
        /// </summary>
        Task<BackendResult<TModel>> SendAuthenticatedRequest<TResponse, TModel>(HttpMethod httpMethod, List<string> path, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> resultFunction = null);
        /// <summary>
        /// modelType and responseType take the places of TModel and TResponse for callers that pick
        /// the type at run time.
        /// </summary>
        Task<BackendResult> SendAuthenticatedRequest(Type modelType, Type responseType, HttpMethod httpMethod, List<string> path, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse, BackendResult> resultFunction = null);
        Task<BackendResult> SendAuthenticatedRequest(HttpMethod httpMethod, List<string> path, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null);
        /// <summary>
        /// body is any object; it goes to the backend as JSON.
        /// </summary>
        Task<BackendResult<TModel>> SendAuthenticatedJsonRequest<TResponse, TModel>(HttpMethod httpMethod, List<string> path, object body, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> resultFunction = null);
        Task<BackendResult> SendAuthenticatedJsonRequest(Type modelType, Type responseType, HttpMethod httpMethod, List<string> path, object body, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse, BackendResult> resultFunction = null);
        Task<BackendResult> SendAuthenticatedJsonRequest(HttpMethod httpMethod, List<string> path, object body, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null);
        /// <summary>
        /// The byte body goes with contentType naming its format, as the plain client's binary
        /// overloads do.
        /// </summary>
        Task<BackendResult<TModel>> SendAuthenticatedBinaryRequest<TResponse, TModel>(HttpMethod httpMethod, List<string> path, byte[] body, string contentType, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> resultFunction = null);
        Task<BackendResult> SendAuthenticatedBinaryRequest(Type modelType, Type responseType, HttpMethod httpMethod, List<string> path, byte[] body, string contentType, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse, BackendResult> resultFunction = null);
        Task<BackendResult> SendAuthenticatedBinaryRequest(HttpMethod httpMethod, List<string> path, byte[] body, string contentType, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null);
    }
}
