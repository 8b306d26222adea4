using System.Threading.Tasks;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Keeps objects under string keys in one of the browser's stores.
    /// </summary>
    public interface IStorageService
    {
        Task<T> GetItem<T>(string key) where T : class, new();
        Task SetItem<T>(string key, T value) where T : class, new();
        Task RemoveItem(string key);
    }
}
