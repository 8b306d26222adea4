/*
 * Sends requests to a backend through the injected HttpClient and turns each reply into a
 * BackendResult, either plain or generic over a model type. The public overloads differ only in
 * the kind of body they send: none, an object serialized to JSON, or raw bytes with a content
 * type. They also differ in whether the response and model types come as generic arguments or as
 * Type values. All of them reach a private SendRequest that settles the mapping function, and then
 * the last SendRequest, which builds the URL, sends the request and sorts the reply by length,
 * media type and status.
 */
using Velranex.Core.Models.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Dtos.General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using AutoMapper;
using System.Linq;
using Velranex.Core.Shared.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Implementations.Helpers;

namespace Velranex.Core.Implementations.Services
{
    public class ApiClientServiceV2 : IApiClientServiceV2
    {
        /// <summary>
        /// Both media types are compared with == against ContentType.MediaType, which excludes
        /// parameters such as charset, so a JSON type with a charset parameter still matches but a
        /// differently cased type does not.
        /// </summary>
        private const string APPLICATION_JSON = "application/json";
        private const string APPLICATION_PROBLEMJSON = "application/problem+json";

        private readonly HttpClient httpClient;
        private readonly ILocalizationService localization;
        private readonly IMapper mapper;
        /// <summary>
        /// Status codes without an entry fall through to unknownError with internalError, so 201 or
        /// 204 replies that reach a table lookup count as unknown errors. BadRequest and
        /// MethodNotAllowed both become internalError, while 500 becomes internalApiError. When no
        /// model type is given, the entry object itself goes back to the caller, so the same
        /// instance is handed out on every matching call.
        /// </summary>
        private readonly Dictionary<HttpStatusCode, BackendResult> httpStatusCodeToBackendResult = new Dictionary<HttpStatusCode, BackendResult>()
        {
            [HttpStatusCode.OK] = new BackendResult()
            {
                Result = ApiResult.success,
                Type = ApiResultType.none,
            },
            [HttpStatusCode.Unauthorized] = new BackendResult()
            {
                Result = ApiResult.error,
                Type = ApiResultType.unauthorized,
            },
            [HttpStatusCode.Forbidden] = new BackendResult()
            {
                Result = ApiResult.error,
                Type = ApiResultType.forbidden,
            },
            [HttpStatusCode.NotFound] = new BackendResult()
            {
                Result = ApiResult.error,
                Type = ApiResultType.notFound,
            },
            [HttpStatusCode.BadRequest] = new BackendResult()
            {
                Result = ApiResult.error,
                Type = ApiResultType.internalError
            },
            [HttpStatusCode.MethodNotAllowed] = new BackendResult()
            {
                Result = ApiResult.error,
                Type = ApiResultType.internalError
            },
            [HttpStatusCode.InternalServerError] = new BackendResult()
            {
                Result = ApiResult.error,
                Type = ApiResultType.internalApiError
            }
        };

        /// <summary>
        /// The client's BaseAddress is read on every send to prefix the path, so it has to be set
        /// on the client, not here.
        /// </summary>
        public ApiClientServiceV2(HttpClient httpClient, IMapper mapper, ILocalizationService localization)
        {
            this.httpClient = httpClient;
            this.mapper = mapper;
            this.localization = localization;
        }

        public async Task<BackendResult<TModel>> SendRequest<TResponse, TModel>(HttpMethod method, List<string> pathParts, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> mappingFunc = null)
        {
            // Null body content and body type mean no Content is set on the request, and
            // problem+json errors get an empty Instance.
            return await SendRequest(method, pathParts, headers, urlQueryParams, null, null, mappingFunc);
        }

        public async Task<BackendResult> SendRequest(Type modelType, Type responseType, HttpMethod method, List<string> pathParts, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null, Func<BackendResultResponse, BackendResult> mappingFunc = null)
        {
            // A null modelType yields a plain BackendResult; a null responseType reads the reply
            // as the untyped BackendResultResponse.
            return await SendRequest(method, pathParts, modelType, responseType, headers, urlQueryParams, null, null, mappingFunc);
        }

        public async Task<BackendResult> SendRequest(HttpMethod method, List<string> pathParts, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null)
        {
            // With both types null, raw stream, string or byte array payloads are never returned,
            // because those branches need a model type.
            return await SendRequest(method, pathParts, null, null, headers, urlQueryParams, null, null, null);
        }

        public async Task<BackendResult<TModel>> SendJsonRequest<TResponse, TModel>(HttpMethod method, List<string> pathParts, object body, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> mappingFunc = null)
        {
            // The body is serialized with Newtonsoft's default settings and must not be null,
            // since GetType on it supplies bodyType.
            var bodyContent = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, APPLICATION_JSON);

            return await SendRequest(method, pathParts, headers, urlQueryParams, bodyContent, body.GetType(), mappingFunc);
        }

        public async Task<BackendResult> SendJsonRequest(Type modelType, Type responseType, HttpMethod method, List<string> pathParts, object body, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null, Func<BackendResultResponse, BackendResult> mappingFunc = null)
        {
            var bodyContent = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, APPLICATION_JSON);

            return await SendRequest(method, pathParts, modelType, responseType, headers, urlQueryParams, bodyContent, body.GetType(), mappingFunc);
        }

        public async Task<BackendResult> SendJsonRequest(HttpMethod method, List<string> pathParts, object body, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null)
        {
            var bodyContent = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, APPLICATION_JSON);

            return await SendRequest(method, pathParts, null, null, headers, urlQueryParams, bodyContent, body.GetType(), null);
        }

        public async Task<BackendResult<TModel>> SendBinaryRequest<TResponse, TModel>(HttpMethod method, List<string> pathParts, byte[] body, string contentType, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> mappingFunc = null)
        {
            // contentType must parse as a media type, or the MediaTypeHeaderValue constructor
            // throws before any request is sent.
            var bodyContent = new ByteArrayContent(body);
            bodyContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);

            return await SendRequest(method, pathParts, headers, urlQueryParams, bodyContent, body.GetType(), mappingFunc);
        }

        public async Task<BackendResult> SendBinaryRequest(Type modelType, Type responseType, HttpMethod method, List<string> pathParts, byte[] body, string contentType, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null, Func<BackendResultResponse, BackendResult> mappingFunc = null)
        {
            var bodyContent = new ByteArrayContent(body);
            bodyContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);

            return await SendRequest(method, pathParts, modelType, responseType, headers, urlQueryParams, bodyContent, body.GetType(), mappingFunc);
        }

        public async Task<BackendResult> SendBinaryRequest(HttpMethod method, List<string> pathParts, byte[] body, string contentType, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null)
        {
            var bodyContent = new ByteArrayContent(body);
            bodyContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);

            return await SendRequest(method, pathParts, null, null, headers, urlQueryParams, bodyContent, body.GetType(), null);
        }

        //Mapping func must be defined in these situations:
        //Response contains a model itself (e.g. a model is included in a wrapper for pagination or it needs to be mapped from Dto to Model)
        //Response contains data of an unexpected Type (e.g. expected "data": "string" but got "data": "stream")
        private async Task<BackendResult<TModel>> SendRequest<TResponse, TModel>(HttpMethod method, List<string> pathParts, Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null, HttpContent body = null, Type bodyType = null, Func<BackendResultResponse<TResponse>, BackendResult<TModel>> mappingFunc = null)
        {
            // The typed call is funnelled through the untyped core. A caller's mapping func is
            // wrapped with casts between the generic and plain result types; without one the core
            // falls back to the AutoMapper conversion.
            return (BackendResult<TModel>) await SendRequest(method, pathParts, typeof(TModel), typeof(TResponse), headers, urlQueryParams, body, bodyType,
                mappingFunc == null ? null : (x) => mappingFunc((BackendResultResponse<TResponse>) x));
        }

        /// <summary>
        /// Both the generic public overloads, through the private typed one, and the Type-based
        /// overloads arrive here before the send.
        /// </summary>
        private async Task<BackendResult> SendRequest(
            HttpMethod method,
            List<string> pathParts,
            Type modelType = null,
            Type responseDataType = null,
            Dictionary<string, string> headers = null,
            Dictionary<string, string> urlQueryParams = null,
            HttpContent body = null,
            Type bodyType = null,

            //Mapping func must be defined in these situations:
            //Response contains a model itself (e.g. a model is included in a wrapper for pagination or it needs to be mapped from Dto to Model)
            //Response contains data of an unexpected Type (e.g. expected "data": "string" but got "data": "stream")
            Func<BackendResultResponse, BackendResult> mappingFunc = null
        )
        {
            // Example: responseDataType string and modelType string give
            // BackendResultResponse<string> mapped to BackendResult<string>; both null give
            // BackendResultResponse mapped to BackendResult.
            Type responseDtoType = (responseDataType == null) ? typeof(BackendResultResponse) : typeof(BackendResultResponse<>).MakeGenericType(responseDataType);
            Type responseModelType = (modelType == null) ? typeof(BackendResult) : typeof(BackendResult<>).MakeGenericType(modelType);

            if(mappingFunc == null)
            {
                // The default lambda captures the two resolved types for AutoMapper's runtime-type
                // Map, so the mapper configuration needs a map between them. It runs later inside
                // the deserialization try block, so a mapping failure comes back as a
                // parsingError, not an exception.
                mappingFunc = (x) => (BackendResult)mapper.Map(x, responseDtoType, responseModelType);
            }

            // The argument order changes here: the mapping function comes first and
            // responseDataType travels on as responseType.
            return await SendRequest(mappingFunc, method, pathParts, headers, urlQueryParams, body, bodyType, responseDataType, modelType);
        }

        private async Task<BackendResult> SendRequest(
            Func<BackendResultResponse, BackendResult> mappingFunc,
            HttpMethod method,
            List<string> pathParts,
            Dictionary<string, string> headers = null,
            Dictionary<string, string> urlQueryParams = null,
            HttpContent body = null,
            Type bodyType = null,
            Type responseType = null,
            Type modelType = null
        )
        {
            Type responseDtoType = (responseType == null) ? typeof(BackendResultResponse) : typeof(BackendResultResponse<>).MakeGenericType(responseType);

            // The base address string and the joined parts are concatenated with no separator, so
            // the base must end with a slash: a base ending in api/ with parts users and 5 gives
            // api/users/5. Parts are not escaped. With a null BaseAddress the parts alone are
            // parsed, and UriBuilder assumes http when no scheme is present.
            var uriBuilder = new UriBuilder(httpClient.BaseAddress?.ToString() + string.Join('/', pathParts));

            if (urlQueryParams != null)
            {
                // The empty parsed collection URL-encodes keys and values when turned into a
                // string, so a value "a b" becomes a+b. Assigning Query replaces any query already
                // in the base address.
                var query = HttpUtility.ParseQueryString(string.Empty);

                foreach (var param in urlQueryParams)
                {
                    query.Add(param.Key, param.Value);
                }

                uriBuilder.Query = query.ToString();
            }

            var request = new HttpRequestMessage(method, uriBuilder.Uri);

            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // Only request headers fit here; content headers such as Content-Type make Add
                    // throw, so they travel with the body content, as the JSON and binary
                    // overloads set them.
                    request.Headers.Add(header.Key, header.Value);
                }
            }

            if (body != null)
            {
                request.Content = body;
            }


            HttpResponseMessage response;

            // Only HttpRequestException becomes a result; other exceptions, including the
            // TaskCanceledException HttpClient raises on timeout, reach the caller.
            try
            {
                response = await httpClient.SendAsync(request);

            }
            catch (HttpRequestException)
            {
                // The localized text goes under SystemErrorMessage in Parameters, with systemError
                // as both result and type.
                return MakeGenericOrNot(new BackendResult()
                {
                    Result = ApiResult.systemError,
                    Type = ApiResultType.systemError,
                    Parameters = new Dictionary<ApiResultParameter, object>()
                    {
                        {
                            ApiResultParameter.SystemErrorMessage,
                            localization.GetString<CoreLanguageModel>(x => x.General.SystemError)
                        }
                    }
                }, modelType);
            }

            // A body is assumed whenever its length is unknown (null, as with chunked replies) or
            // non-zero; only an explicit Content-Length of 0 goes straight to the status table.
            if (
                response.Content.Headers.ContentLength == null ||
                response.Content.Headers.ContentLength != 0
            )
            {
                // A body without Content-Type is classified by status code alone.
                if (response.Content.Headers.ContentType != null)
                {
                    if (response.Content.Headers.ContentType.MediaType == APPLICATION_JSON)
                    {
                        using (var str = new StreamReader(await response.Content.ReadAsStreamAsync()))
                        using (var reader = new JsonTextReader(str))
                        {
                            var serializer = new JsonSerializer();

                            try
                            {
                                BackendResultResponse responseObjFromJsonDeserialize;

                                // On success the whole typed DTO is read. On failure the body is
                                // read as the untyped BackendResultResponse, since an error reply
                                // need not carry data of the expected type. For a typed DTO that
                                // object is then wrapped through the BackendResultResponse<T>
                                // constructor that accepts it plus a null second argument.
                                if (response.IsSuccessStatusCode)
                                {
                                    responseObjFromJsonDeserialize = (BackendResultResponse)serializer.Deserialize(reader, responseDtoType);
                                }
                                else if (responseDtoType == typeof(BackendResultResponse))
                                {
                                    responseObjFromJsonDeserialize = serializer.Deserialize<BackendResultResponse>(reader);
                                }
                                else
                                {
                                    responseObjFromJsonDeserialize = (BackendResultResponse)Activator.CreateInstance(responseDtoType, serializer.Deserialize<BackendResultResponse>(reader), null);
                                }

                                // Success and error DTOs both pass through the same mapping
                                // function, so a custom function must handle error replies as well
                                // as successful ones.
                                return mappingFunc(responseObjFromJsonDeserialize);
                            }
                            catch (Exception e)
                            {
                                // Any exception from reading, wrapping or mapping lands here, not
                                // only JSON errors. The path comes from reader or serialization
                                // exceptions, else it is empty, and becomes the single key in
                                // Errors, whose value is the name of the throwing method. Status
                                // is fixed at 400 whatever the real reply status.
                                string path = string.Empty;

                                if (e is JsonReaderException jsonReaderEx)
                                {
                                    path = jsonReaderEx.Path ?? string.Empty;
                                }

                                if (e is JsonSerializationException jsonSerializationException)
                                {
                                    path = jsonSerializationException.Path ?? string.Empty;
                                }

                                return MakeGenericOrNot(ApiResult.parsingError, ApiResultType.internalError, modelType,
                                    jsonSyntaxError: new JsonSyntaxError()
                                    {
                                        Title = e.Message,
                                        Instance = "JToken",
                                        Errors = new Dictionary<string, string[]>()
                                        {
                                            [path] = new[] { e.TargetSite.Name }
                                        },
                                        Type = e.TargetSite.Name,
                                        Status = (int)HttpStatusCode.BadRequest
                                    }
                                );
                            }
                        }
                    }
                    // Only non-JSON media types get here, since every JSON path above returns. A
                    // problem+json body is handled for any status code, always as validationError
                    // with internalError, and its Instance is replaced by the request body's type
                    // name, or empty without a body. This read sits outside any try, so a
                    // malformed problem body throws to the caller.
                    if (response.Content.Headers.ContentType.MediaType == APPLICATION_PROBLEMJSON)
                    {
                        using (var str = new StreamReader(await response.Content.ReadAsStreamAsync()))
                        using (var reader = new JsonTextReader(str))
                        {
                            var serializer = new JsonSerializer();

                            var responseFromJsonDeserialize = serializer.Deserialize<JsonSyntaxErrorResponse>(reader);
                            
                            var jsonSyntaxError = mapper.Map<JsonSyntaxError>(responseFromJsonDeserialize);
                            jsonSyntaxError.Instance = bodyType?.GetFriendlyName() ?? string.Empty;

                            return MakeGenericOrNot(ApiResult.validationError, ApiResultType.internalError, modelType,
                                jsonSyntaxError: jsonSyntaxError
                            );
                        }
                    }
                    else if (!response.IsSuccessStatusCode || responseType == null)
                    {
                        // Other media types with a failure status, or with no expected response
                        // type, are classified by status code: a 404 with an HTML body gives
                        // notFound, and a 200 text reply with no response type gives the success
                        // entry.
                        if (httpStatusCodeToBackendResult.TryGetValue(response.StatusCode, out var result))
                        {
                            return MakeGenericOrNot(result, modelType);
                        }
                        else
                        {
                            return MakeGenericOrNot(ApiResult.unknownError, ApiResultType.internalError, modelType);
                        }
                    }

                    // From here the status is successful and responseType is set. A raw payload is
                    // returned when both types can hold it; IsAssignableFrom(typeof(Stream)) also
                    // holds for base types, so response and model types of object take this first
                    // branch and get a stream. A null modelType never matches. The open stream is
                    // handed on as data; nothing here disposes it or the response.
                    if (responseType.IsAssignableFrom(typeof(Stream)) && modelType?.IsAssignableFrom(typeof(Stream)) == true)
                    {
                        return MakeGenericOrNot(ApiResult.success,
                            ApiResultType.none,
                            modelType,
                            data: await response.Content.ReadAsStreamAsync(),
                            contentType: response.Content.Headers.ContentType.MediaType,
                            contentFileName: response.Content.Headers.ContentDisposition?.FileName?.Trim('"')
                        );
                    }

                    // ReadAsStringAsync decodes using the charset from the Content-Type when
                    // present. Surrounding quotes are trimmed from the Content-Disposition file
                    // name, so a quoted name arrives bare.
                    if (responseType.IsAssignableFrom(typeof(string)) && modelType?.IsAssignableFrom(typeof(string)) == true)
                    {
                        return MakeGenericOrNot(ApiResult.success,
                            ApiResultType.none,
                            modelType,
                            data: await response.Content.ReadAsStringAsync(),
                            contentType: response.Content.Headers.ContentType.MediaType,
                            contentFileName: response.Content.Headers.ContentDisposition?.FileName?.Trim('"')
                        );
                    }

                    // A byte array type reads the whole body into memory.
                    if (responseType.IsAssignableFrom(typeof(byte[])) && modelType?.IsAssignableFrom(typeof(byte[])) == true)
                    {
                        return MakeGenericOrNot(ApiResult.success,
                            ApiResultType.none,
                            modelType,
                            data: await response.Content.ReadAsByteArrayAsync(),
                            contentType: response.Content.Headers.ContentType.MediaType,
                            contentFileName: response.Content.Headers.ContentDisposition?.FileName?.Trim('"')
                        );
                    }

                    // A successful non-JSON reply whose expected types fit none of the three raw
                    // forms, such as a model class with a text/plain body, is a parsingError.
                    return MakeGenericOrNot(ApiResult.parsingError, ApiResultType.internalError, modelType);
                }
                else
                {
                    // Without a Content-Type the lookup matches the one used for empty bodies.
                    if (httpStatusCodeToBackendResult.TryGetValue(response.StatusCode, out var result))
                    {
                        return MakeGenericOrNot(result, modelType);
                    }
                    else
                    {
                        return MakeGenericOrNot(ApiResult.unknownError, ApiResultType.internalError, modelType);
                    }
                }
            }
            else if (httpStatusCodeToBackendResult.TryGetValue(response.StatusCode, out var result))
            {
                // Explicit zero length: a 200 gives success with no data even when a typed model
                // was expected, and a 204 gives unknownError because it has no table entry.
                return MakeGenericOrNot(result, modelType);
            }
            else
            {
                return MakeGenericOrNot(ApiResult.unknownError, ApiResultType.internalError, modelType);
            }
        }

        /// <summary>
        /// Without a model type the given object is returned as is, so table entries go out
        /// unchanged; otherwise it and data are passed to MakeGenericBackendResult.
        /// </summary>
        private static BackendResult MakeGenericOrNot(BackendResult result, Type modelType = null, object data = null)
        {
            if(modelType != null)
                return BackendResult.MakeGenericBackendResult(result, modelType, data);

            return result;
        }

        /// <summary>
        /// Each call builds a new result with an empty Parameters dictionary. The plain constructor
        /// takes no data, so data survives only when modelType is set; the raw-payload branches run
        /// only with a non-null modelType, so their data always takes the generic path.
        /// </summary>
        private static BackendResult MakeGenericOrNot(ApiResult result, ApiResultType type, Type modelType = null, object data = null, string contentType = null, string contentFileName = null, JsonSyntaxError jsonSyntaxError = null)
        {
            if (modelType != null)
                return BackendResult.MakeGenericBackendResult(modelType, result, type, new Dictionary<ApiResultParameter, object>() { }, jsonSyntaxError, contentType, contentFileName, data);

            return new BackendResult(contentType, contentFileName, result, type, new Dictionary<ApiResultParameter, object>() { }, jsonSyntaxError);
        }
    }
}
