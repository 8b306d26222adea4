using System.Threading.Tasks;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The browser's localStorage and sessionStorage, reached through JavaScript interop.
    /// </summary>
    public interface IJavaScriptService
    {
        Task<T> GetItemFromLocalStorage<T>(string key);
        Task SetItemToLocalStorage(string key, string value);
        Task RemoveItemFromLocalStorage(string key);
        Task<T> GetItemFromSessionStorage<T>(string key);
        Task SetItemToSessionStorage(string key, string value);
        Task RemoveItemFromSessionStorage(string key);
    }
}
