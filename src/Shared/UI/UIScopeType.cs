/*
 * Two-valued scope kind, where Neutral is 0 and User is 1.
 */
namespace Velranex.Core.Shared.UI
{
    public enum UIScopeType
    {
        Neutral,
        User
    }
}
