/*
 * Notification preferences held as a single Enabled flag.
 */
namespace Velranex.Core.Models.User.Preferences
{
    public class NotificationSettings
    {
        public bool Enabled { get; set; }
    }
}
