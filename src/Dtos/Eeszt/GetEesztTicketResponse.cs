/*
 * Holds a single Ticket string and nothing else.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class GetEesztTicketResponse
    {
        public string Ticket { get; set; }
    }
}
