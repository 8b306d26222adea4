/*
 * Result of a Neak login, holding the token string that NeakLogout takes back.
 */
namespace Velranex.Core.Models.Neak
{
    public class NeakLogin
    {
        public string Token { get; set; }
    }
}
