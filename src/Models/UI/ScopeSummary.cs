/*
 * Identifies a UI scope by its UIScopeType plus a scope id and role id, both strings.
 */
using Velranex.Core.Shared.UI;

namespace Velranex.Core.Models.UI
{
    public class ScopeSummary
    {
        public UIScopeType ScopeType { get; set; }
        public string ScopeId { get; set; }
        public string RoleId { get; set; }
    }
}
