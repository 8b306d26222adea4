/*
 * Holds a single RidToken string and nothing else.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztEszigLoginRequest
    {
        public string RidToken { get; set; }
    }
}
