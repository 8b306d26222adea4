/*
 * Declares the PurseReportType model type in the Neak models namespace.
 */
namespace Velranex.Core.Models.Neak
{
    public class PurseReportType
    {
    }
}
