/*
 * Each method passes its key, and its value where there is one, unchanged to one Web Storage
 * function through the injected IJSRuntime and awaits the call. The only state held here is that
 * runtime.
 */
using Velranex.Core.Interfaces.Services;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Reaches the browser's localStorage and sessionStorage through JavaScript interop.
    /// </summary>
    public class JavaScriptService : IJavaScriptService
    {
        private readonly IJSRuntime jsRuntime;

        public JavaScriptService(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Web Storage returns null for a missing key, so a T that cannot hold null fails to
        /// deserialize in that case.
        /// </summary>
        public async Task<T> GetItemFromLocalStorage<T>(string key) => await jsRuntime.InvokeAsync<T>("localStorage.getItem", key);

        /// <summary>
        /// Web Storage keeps only strings. setItem replaces any value already stored under the key.
        /// </summary>
        public async Task SetItemToLocalStorage(string key, string value) => await jsRuntime.InvokeVoidAsync("localStorage.setItem", key, value);

        public async Task RemoveItemFromLocalStorage(string key) => await jsRuntime.InvokeVoidAsync("localStorage.removeItem", key);

        public async Task<T> GetItemFromSessionStorage<T>(string key) => await jsRuntime.InvokeAsync<T>("sessionStorage.getItem", key);

        public async Task SetItemToSessionStorage(string key, string value) => await jsRuntime.InvokeVoidAsync("sessionStorage.setItem", key, value);

        public async Task RemoveItemFromSessionStorage(string key) => await jsRuntime.InvokeVoidAsync("sessionStorage.removeItem", key);
    }
}
