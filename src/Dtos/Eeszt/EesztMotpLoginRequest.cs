/*
 * Holds a single OneTimePassword string and nothing else.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztMotpLoginRequest
    {
        public string OneTimePassword { get; set; }
    }
}
