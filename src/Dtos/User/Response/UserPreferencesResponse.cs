/*
 * Holds a preferred language string together with a NotificationSettings value from the user
 * preference models.
 */
using Velranex.Core.Models.User.Preferences;

namespace Velranex.Core.Dtos.User.Response
{
    public class UserPreferencesResponse
    {
        public string PreferredLanguage { get; set; }
        public NotificationSettings NotificationPreferences { get; set; }
    }
}
