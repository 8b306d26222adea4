/*
 * A user's preferred language key together with their notification settings.
 */
namespace Velranex.Core.Models.User.Preferences
{
    public class UserPreferences
    {
        public string PreferredLanguage { get; set; }
        public NotificationSettings NotificationPreferences { get; set; }
    }
}
