/*
 * Classifies results by cause, with none at 0 followed by eight failure categories.
 */
namespace Velranex.Core.Shared.General
{
    public enum ApiResultType
    {
        none,
        unauthorized,
        forbidden,
        notFound,
        internalError,
        internalApiError,
        systemError,
        error,
        undefinedReason
    }
}
