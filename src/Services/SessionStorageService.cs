/*
 * Stores objects in browser session storage through the JavaScript interop service, writing them
 * as JSON with Newtonsoft and parsing them back on read. A key with no stored value reads back as
 * null.
 */
using Velranex.Core.Interfaces.Services;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    public class SessionStorageService : IStorageService
    {
        private readonly IJavaScriptService jsService;

        public SessionStorageService(IJavaScriptService jsService)
        {
            this.jsService = jsService;
        }


        public async Task<T> GetItem<T>(string key)
            where T : class, new()
        {
            var jsonValue = await jsService.GetItemFromSessionStorage<string>(key);
            // T is constrained to a class, so default here is null when the key holds nothing.
            return jsonValue != null ?
            JsonConvert.DeserializeObject<T>(jsonValue) :
            default;
        }

        public async Task RemoveItem(string key)
        {
            await jsService.RemoveItemFromSessionStorage(key);
        }

        public async Task SetItem<T>(string key, T value)
            where T : class,new()
        {
            await jsService.SetItemToSessionStorage(key, JsonConvert.SerializeObject(value));
        }
    }
}
