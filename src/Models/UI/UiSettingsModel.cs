/*
 * UI settings model exposing one shared static Empty instance, created once.
 */
namespace Velranex.Core.Models.UI
{
    public class UiSettingsModel
    {
        public static UiSettingsModel Empty { get; } = new UiSettingsModel();
    }
}
