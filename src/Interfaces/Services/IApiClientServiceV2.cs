/*
 * Declares how requests reach the backend without authentication, in three body forms: none, a
 * JSON object, or raw bytes with a content type. Each form has three overloads. The generic one
 * maps a TResponse payload to a BackendResult<TModel>, one takes both types at run time as Type
 * values, and one returns an untyped BackendResult. The path is given as a list of segments;
 * headers, query parameters and the mapping function are optional and default to null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Velranex.Core.Dtos.General;
using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    public interface IApiClientServiceV2
    {
        /// <summary>
        /// resultFunction turns the typed raw response into the typed result, so a caller can shape
        /// what TModel holds.
        /// </summary>
        Task<BackendResult<TModel>> SendRequest<TResponse, TModel>(HttpMethod httpMethod, List<string> path, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> resultFunction = null);
        /// <summary>
        /// modelType and responseType stand in for TModel and TResponse when a type is only known
        /// at run time, as when a base is chosen by name.
        /// </summary>
        Task<BackendResult> SendRequest(Type modelType, Type responseType, HttpMethod httpMethod, List<string> path, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse, BackendResult> resultFunction = null);
        /// <summary>
        /// Returns an untyped result with no model mapping, for calls where only the outcome
        /// matters.
        /// </summary>
        Task<BackendResult> SendRequest(HttpMethod httpMethod, List<string> path, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null);
        Task<BackendResult<TModel>> SendJsonRequest<TResponse, TModel>(HttpMethod httpMethod, List<string> path, object body, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> resultFunction = null);
        Task<BackendResult> SendJsonRequest(Type modelType, Type responseType, HttpMethod httpMethod, List<string> path, object body, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse, BackendResult> resultFunction = null);
        Task<BackendResult> SendJsonRequest(HttpMethod httpMethod, List<string> path, object body, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null);
        /// <summary>
        /// The body goes as a byte array, and contentType names its format.
        /// </summary>
        Task<BackendResult<TModel>> SendBinaryRequest<TResponse, TModel>(HttpMethod httpMethod, List<string> path, byte[] body, string contentType, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> resultFunction = null);
        Task<BackendResult> SendBinaryRequest(Type modelType, Type responseType, HttpMethod httpMethod, List<string> path, byte[] body, string contentType, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null, Func<BackendResultResponse, BackendResult> resultFunction = null);
        Task<BackendResult> SendBinaryRequest(HttpMethod httpMethod, List<string> path, byte[] body, string contentType, Dictionary<string, string> requestHeaders = null, Dictionary<string, string> queryParams = null);
    }
}
