using System;
using System.Linq;

namespace Velranex.Core.Implementations.Helpers
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The type's name as written in C#, e.g. List&lt;User&gt; instead of List`1.
        /// </summary>
        public static string GetFriendlyName(this Type type)
        {
            if (!type.IsGenericType)
            {
                return type.Name;
            }

            return $"{type.Name.Substring(0, type.Name.IndexOf('`'))}<{string.Join(", ", type.GetGenericArguments().Select(GetFriendlyName))}>";
        }
    }
}
