/*
 * Carries one settable Environment string, null until assigned.
 */
namespace Velranex.Core.Implementations.Settings
{
    public class FrontendSettings
    {
        public string Environment { get; set; }
    }
}
