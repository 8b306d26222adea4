/*
 * Keeps objects in browser local storage as JSON strings, going through the JavaScript service;
 * SetItem serializes with Newtonsoft and GetItem deserializes the stored string back.
 */
using Velranex.Core.Interfaces.Services;
using Newtonsoft.Json;
using System.Threading.Tasks;


namespace Velranex.Core.Implementations.Services
{
    public class LocalStorageService : IStorageService
    {
        private readonly IJavaScriptService jsService;

        public LocalStorageService(IJavaScriptService jsService)
        {
            this.jsService = jsService;
        }



        public async Task<T> GetItem<T>(string key) where T : class, new()
        {
            string item = await jsService.GetItemFromLocalStorage<string>(key);
            // A null stored string gives default, which is null because T is a class, not a new T.
            return item != null ? JsonConvert.DeserializeObject<T>(item) : default;
        }

        public async Task RemoveItem(string key)
        {
            await jsService.RemoveItemFromLocalStorage(key);
        }

        public async Task SetItem<T>(string key, T value) where T : class, new()
        {
            await jsService.SetItemToLocalStorage(key, JsonConvert.SerializeObject(value));
        }
    }
}
