namespace Velranex.Core.Dtos.General
{
    public class BackendResultResponse<T> : BackendResultResponse
    {
        public T Data { get; set; }

        public BackendResultResponse() { }

        /// <summary>
        /// Wraps a plain envelope with the given data.
        /// </summary>
        public BackendResultResponse(BackendResultResponse envelope, T data)
        {
            Result = envelope.Result;
            Type = envelope.Type;
            Parameters = envelope.Parameters;
            Data = data;
        }
    }
}
