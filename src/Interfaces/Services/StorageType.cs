/*
 * Names the two storage kinds IStorageServiceFactory picks a service for: Session and Local.
 */
namespace Velranex.Core.Interfaces.Services
{
    public enum StorageType
    {
        Session,
        Local
    }
}
