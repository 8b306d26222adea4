/*
 * Mirrors each ApiResult member by its integer value, so a cast between the two enums keeps a
 * member's meaning, and adds OK, NoContent and NotFound as 100, 101 and 102.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.General
{
    public enum ApiResponseResult
    {
        success = (int)ApiResult.success,
        error = (int)ApiResult.error,
        systemError = (int)ApiResult.systemError,
        parsingError = (int)ApiResult.parsingError,
        validationError = (int)ApiResult.validationError,
        unknownError = (int)ApiResult.unknownError,
        authenticationFailed = (int)ApiResult.authenticationFailed,
        entryNotFound = (int)ApiResult.entryNotFound,
        notAllowed = (int)ApiResult.notAllowed,
        OK = 100,
        NoContent = 101,
        NotFound = 102
    }
}
