using System;

namespace Velranex.Core.Models.General
{
    /// <summary>
    /// A backend result that carries data of the model type.
    /// </summary>
    public class BackendResult<T> : BackendResult
    {
        public T Data { get; set; }

        public BackendResult() { }

        public BackendResult(BackendResult baseResult, T data)
            : base(baseResult.ContentType, baseResult.ContentFileName, baseResult.Result, baseResult.Type, baseResult.Parameters, baseResult.JsonSyntaxError)
        {
            Data = data;
        }

        /// <summary>
        /// Takes over another result, converting its data (when it has any).
        /// </summary>
        public BackendResult(BackendResult baseResult, Func<object, T> convert)
            : this(baseResult, baseResult.GetData() != null ? convert(baseResult.GetData()) : default(T))
        {
        }

        public override object GetData() => Data;
    }
}
