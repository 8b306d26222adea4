/*
 * Holds a single RidRequestString value and nothing else.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztEszigRidPackageResponse
    {
        public string RidRequestString { get; set; }
    }
}
