/*
 * Filter kinds for queries: Equal, Contains and In.
 */
namespace Velranex.Core.Models.Technical.Query
{
    public enum FilterType
    {
        Equal,
        Contains,
        In
    }
}
