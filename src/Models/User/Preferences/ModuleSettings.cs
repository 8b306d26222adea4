/*
 * Declares the ModuleSettings type among the user preference models.
 */
namespace Velranex.Core.Models.User.Preferences
{
    public class ModuleSettings
    {
    }
}
