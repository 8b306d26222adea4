/*
 * Eeszt user token carrying a single Ticket string.
 */
namespace Velranex.Core.Models.Eeszt
{
    public class EesztUserToken
    {
        public string Ticket { get; set; }
    }
}
