using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Velranex.Core.Models.Technical.Query
{
    /// <summary>
    /// Filters for list and count requests. They travel as one query parameter, "filter", holding
    /// a JSON array of { Field, Type, Value }, so that lists and enums keep their values.
    /// </summary>
    public class QueryObject
    {
        public const string FILTER_QUERY_PARAM = "filter";

        private readonly List<(string Field, FilterType Type, object Value)> filters = new();

        public static QueryObject CreateNew() => new QueryObject();

        public QueryObject AddFilter(string field, object value, FilterType type = FilterType.Equal)
        {
            filters.Add((field, type, value));
            return this;
        }

        public Dictionary<string, string> GetQueryParams()
        {
            var filterArray = filters.Select(x => new { x.Field, Type = x.Type.ToString(), x.Value });
            return new Dictionary<string, string>() { { FILTER_QUERY_PARAM, JsonConvert.SerializeObject(filterArray) } };
        }
    }
}
