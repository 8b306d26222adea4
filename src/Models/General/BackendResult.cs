/*
 * Carries the outcome of a backend call and classifies it for callback routing. The three Is flags
 * sort ApiResult values into success, syntax errors and logic errors, and any other value leaves
 * all three false. MakeGenericBackendResult copies a plain result into a BackendResult<T> built by
 * reflection for a model type chosen at run time.
 */
using System;
using System.Collections.Generic;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.General
{
    /// <summary>
    /// Outcome of a backend call: the result, its type, parameters and, for raw payloads, the
    /// content type and file name.
    /// </summary>
    public class BackendResult
    {
        public ApiResult Result { get; set; }
        public ApiResultType Type { get; set; }
        /// <summary>
        /// Starts empty so Parameters is never null after default construction; both builders below
        /// also replace a null dictionary with an empty one.
        /// </summary>
        public Dictionary<ApiResultParameter, object> Parameters { get; set; } = new();
        public JsonSyntaxError JsonSyntaxError { get; set; }
        public string ContentType { get; set; }
        public string ContentFileName { get; set; }

        public bool IsSuccessful => Result == ApiResult.success;
        public bool IsSyntaxError => Result == ApiResult.parsingError || Result == ApiResult.validationError;
        /// <summary>
        /// Example: entryNotFound makes IsLogicError true while IsSuccessful and IsSyntaxError stay
        /// false.
        /// </summary>
        public bool IsLogicError => Result == ApiResult.authenticationFailed || Result == ApiResult.entryNotFound || Result == ApiResult.notAllowed;

        public BackendResult() { }

        public BackendResult(string contentType, string contentFileName, ApiResult result, ApiResultType type,
            Dictionary<ApiResultParameter, object> parameters, JsonSyntaxError jsonSyntaxError)
        {
            ContentType = contentType;
            ContentFileName = contentFileName;
            Result = result;
            Type = type;
            Parameters = parameters ?? new();
            JsonSyntaxError = jsonSyntaxError;
        }

        /// <summary>
        /// The data of a generic result as object; a plain result has none.
        /// </summary>
        public virtual object GetData() => null;

        /// <summary>
        /// Copies the result into a BackendResult&lt;modelType&gt; carrying the given data.
        /// </summary>
        public static BackendResult MakeGenericBackendResult(BackendResult result, Type modelType, object data = null)
        {
            // Copies every field of the source, so only the data and the generic type change; a
            // null result throws on the first property read.
            return MakeGenericBackendResult(modelType, result.Result, result.Type, result.Parameters, result.JsonSyntaxError,
                result.ContentType, result.ContentFileName, data);
        }

        public static BackendResult MakeGenericBackendResult(Type modelType, ApiResult result, ApiResultType type,
            Dictionary<ApiResultParameter, object> parameters, JsonSyntaxError jsonSyntaxError, string contentType,
            string contentFileName, object data)
        {
            // Closes BackendResult<> over modelType and builds it through its parameterless
            // constructor; the cast expects that generic type to derive from BackendResult.
            var generic = (BackendResult)Activator.CreateInstance(typeof(BackendResult<>).MakeGenericType(modelType));
            generic.Result = result;
            generic.Type = type;
            generic.Parameters = parameters ?? new();
            generic.JsonSyntaxError = jsonSyntaxError;
            generic.ContentType = contentType;
            generic.ContentFileName = contentFileName;
            // Data is set by reflection because the type argument is known only at run time; data
            // must fit modelType, for example a List<User> when modelType is List<User>, or
            // SetValue throws.
            generic.GetType().GetProperty(nameof(BackendResult<object>.Data)).SetValue(generic, data);
            return generic;
        }
    }
}
