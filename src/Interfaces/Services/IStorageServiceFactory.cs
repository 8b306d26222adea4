/*
 * Returns an IStorageService for the chosen StorageType, Session or Local.
 */
namespace Velranex.Core.Interfaces.Services
{
    public interface IStorageServiceFactory
    {
        IStorageService GetStorageService(StorageType storageType);
    }
}
