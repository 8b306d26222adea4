// Stand-in for the AutoMapper.Extensions.ExpressionMapping package, which no registry serves here:
// it maps member selectors such as x => x.Name, written against one type, to the member of the
// same name on another type.
using System;
using System.Linq.Expressions;
using AutoMapper.Internal;
using AutoMapper.Internal.Mappers;

namespace AutoMapper.Extensions.ExpressionMapping
{
    public static class ExpressionMappingExtensions
    {
        public static IMapperConfigurationExpression AddExpressionMapping(this IMapperConfigurationExpression configuration)
        {
            configuration.Internal().Mappers.Insert(0, new MemberSelectorMapper());
            return configuration;
        }
    }

    public class MemberSelectorMapper : IObjectMapper
    {
        public bool IsMatch(TypePair context) =>
            typeof(LambdaExpression).IsAssignableFrom(context.SourceType) && typeof(LambdaExpression).IsAssignableFrom(context.DestinationType);

        public Expression MapExpression(IGlobalConfiguration configurationProvider, ProfileMap profileMap, MemberMap memberMap,
            Expression sourceExpression, Expression destExpression) =>
            Expression.Convert(
                Expression.Call(typeof(MemberSelectorMapper).GetMethod(nameof(MapSelector)), Expression.Convert(sourceExpression, typeof(LambdaExpression)), Expression.Constant(destExpression.Type)),
                destExpression.Type);

        /// <summary>
        /// Rebuilds the selector over the destination's parameter type, keeping a conversion of the result.
        /// </summary>
        public static LambdaExpression MapSelector(LambdaExpression source, Type destinationType)
        {
            var parameter = Expression.Parameter(destinationType.GetGenericArguments()[0].GetGenericArguments()[0], source.Parameters[0].Name);
            var body = source.Body is UnaryExpression unary ? unary.Operand : source.Body;
            Expression member = Expression.PropertyOrField(parameter, ((MemberExpression)body).Member.Name);
            var resultType = destinationType.GetGenericArguments()[0].GetGenericArguments()[1];
            if (member.Type != resultType)
            {
                member = Expression.Convert(member, resultType);
            }

            return Expression.Lambda(destinationType.GetGenericArguments()[0], member, parameter);
        }
    }
}
