// Stand-in for the AutoMapper.Extensions.EnumMapping package, which no registry serves here:
// only the members that Velranex.Core.Implementations calls.
using System;
using System.Collections.Generic;

namespace AutoMapper.Extensions.EnumMapping
{
    public static class EnumMappingExtensions
    {
        /// <summary>
        /// Maps one enum to another by value; MapValue entries win.
        /// </summary>
        public static void ConvertUsingEnumMapping<TSource, TDestination>(this IMappingExpression<TSource, TDestination> mappingExpression,
            Action<EnumMappingExpression<TSource, TDestination>> options)
            where TSource : struct, Enum
            where TDestination : struct, Enum
        {
            var configuration = new EnumMappingExpression<TSource, TDestination>();
            options?.Invoke(configuration);
            mappingExpression.ConvertUsing(source => configuration.Convert(source));
        }
    }

    public class EnumMappingExpression<TSource, TDestination>
        where TSource : struct, Enum
        where TDestination : struct, Enum
    {
        private readonly Dictionary<TSource, TDestination> values = new();

        /// <summary>
        /// Only mapping by value is stood in for; the library calls MapByName(false).
        /// </summary>
        public EnumMappingExpression<TSource, TDestination> MapByName(bool mapByName)
        {
            return this;
        }

        public EnumMappingExpression<TSource, TDestination> MapValue(TSource source, TDestination destination)
        {
            values[source] = destination;
            return this;
        }

        public TDestination Convert(TSource source)
        {
            if (values.TryGetValue(source, out var destination))
            {
                return destination;
            }

            return (TDestination)Enum.ToObject(typeof(TDestination), System.Convert.ToInt64(source));
        }
    }
}
