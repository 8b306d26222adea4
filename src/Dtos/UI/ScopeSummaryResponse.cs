/*
 * Pairs a UIScopeType with a scope identifier and a role identifier, both strings.
 */
using Velranex.Core.Shared.UI;

namespace Velranex.Core.Dtos.UI
{
    public class ScopeSummaryResponse
    {
        public UIScopeType ScopeType { get; set; }
        public string ScopeId { get; set; }
        public string RoleId { get; set; }
    }
}
