/*
 * Carries the backend base URL as one settable string, null until assigned.
 */
namespace Velranex.Core.Implementations.Settings
{
    public class BackendSettings
    {
        public string BaseUrl { get; set; }
    }
}
