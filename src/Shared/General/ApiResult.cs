/*
 * Enumerates result codes, with success at 0 and the failure kinds following in declaration order.
 */
namespace Velranex.Core.Shared.General
{
    public enum ApiResult
    {
        success,
        error,
        systemError,
        parsingError,
        validationError,
        unknownError,
        authenticationFailed,
        entryNotFound,
        notAllowed
    }
}
