using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Hands out the session or the local store, both over the same JavaScript service.
    /// </summary>
    public class StorageServiceFactory : IStorageServiceFactory
    {
        private readonly IStorageService sessionStorageService;
        private readonly IStorageService localStorageService;

        public StorageServiceFactory(IJavaScriptService jsService)
        {
            sessionStorageService = new SessionStorageService(jsService);
            localStorageService = new LocalStorageService(jsService);
        }

        public IStorageService GetStorageService(StorageType storageType)
        {
            return storageType == StorageType.Session ? sessionStorageService : localStorageService;
        }
    }
}
