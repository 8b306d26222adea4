/*
 * Enum of query keys whose values follow declaration order, starting at 0.
 */
namespace Velranex.Core.Shared.Const
{
    public enum UIApiQueryKeys
    {
        Scope,
        ScopeId,
        RoleIds
    }
}
