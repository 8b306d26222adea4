/*
 * Selects whether a value is a date, a time, or both.
 */
namespace Velranex.Core.Shared.General
{
    public enum DateTimeType
    {
        Date,
        Time,
        DateTime
    }
}
