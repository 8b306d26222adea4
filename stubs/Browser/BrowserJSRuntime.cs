// Stand-in for the browser that hosts the app: answers the JavaScript interop calls for
// localStorage and sessionStorage (getItem, setItem, removeItem), keeping both stores in memory.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Velranex.Stubs.Browser
{
    public class BrowserJSRuntime : IJSRuntime
    {
        public Dictionary<string, string> LocalStorage { get; } = new();
        public Dictionary<string, string> SessionStorage { get; } = new();

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args) =>
            InvokeAsync<TValue>(identifier, CancellationToken.None, args);

        /// <summary>
        /// The cancellation token is ignored here, unlike Blazor's runtime, which honors it.
        /// </summary>
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
        {
            var parts = identifier.Split('.');
            var store = parts[0] switch
            {
                "localStorage" => LocalStorage,
                "sessionStorage" => SessionStorage,
                _ => throw new JSException($"{identifier} is not a function"),
            };
            var key = (string)args[0];
            switch (parts[1])
            {
                case "getItem":
                    return ValueTask.FromResult(store.TryGetValue(key, out var value) ? (TValue)(object)value : default);
                case "setItem":
                    // Keeps null for a null value, whereas a browser's setItem would store the
                    // text "null".
                    store[key] = args[1]?.ToString();
                    return ValueTask.FromResult<TValue>(default);
                case "removeItem":
                    store.Remove(key);
                    return ValueTask.FromResult<TValue>(default);
                default:
                    throw new JSException($"{identifier} is not a function");
            }
        }
    }
}
