using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// Finds the public properties whose values differ between two objects.
    /// </summary>
    public static class ObjectDiffGenerator
    {
        /// <summary>
        /// Returns name and new value of every changed property, leaving out those named by the
        /// selector expressions (x => x.EntryId) and by the names.
        /// </summary>
        public static Dictionary<string, object> GetChangedProperties<T>(T oldEntry, T newEntry,
            IEnumerable<Expression<Func<T, object>>> excludedProperties = null, IEnumerable<string> excludedPropertyNames = null)
        {
            var excluded = new HashSet<string>(excludedPropertyNames ?? Enumerable.Empty<string>());
            foreach (var selector in excludedProperties ?? Enumerable.Empty<Expression<Func<T, object>>>())
            {
                var body = selector.Body is UnaryExpression unary ? unary.Operand : selector.Body;
                if (body is MemberExpression member)
                {
                    excluded.Add(member.Member.Name);
                }
            }

            var changed = new Dictionary<string, object>();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !excluded.Contains(p.Name)))
            {
                var oldValue = oldEntry == null ? null : property.GetValue(oldEntry);
                var newValue = newEntry == null ? null : property.GetValue(newEntry);
                if (!JToken.DeepEquals(oldValue == null ? JValue.CreateNull() : JToken.FromObject(oldValue),
                    newValue == null ? JValue.CreateNull() : JToken.FromObject(newValue)))
                {
                    changed.Add(property.Name, newValue);
                }
            }

            return changed;
        }
    }
}
