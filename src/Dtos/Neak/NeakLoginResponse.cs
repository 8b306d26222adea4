/*
 * Holds a single Token string and nothing else.
 */
namespace Velranex.Core.Dtos.Neak
{
    public class NeakLoginResponse
    {
        public string Token { get; set; }
    }
}
