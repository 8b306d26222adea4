/*
 * Names the parameter keys that can accompany an API result, numbered from 0.
 */
namespace Velranex.Core.Shared.General
{
    public enum ApiResultParameter
    {
        SystemErrorMessage,
        EntityName,
        EntityId
    }
}
