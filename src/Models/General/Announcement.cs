/*
 * Declares the Announcement model type in the general models namespace.
 */
namespace Velranex.Core.Models.General
{
    public class Announcement
    {
    }
}
