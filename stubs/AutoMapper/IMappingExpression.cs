// Stand-in for the AutoMapper 4 fluent map configuration: the members this code base calls.
using System;
using System.Linq.Expressions;

namespace AutoMapper
{
    public interface IMappingExpression<TSource, TDestination>
    {
        IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember, Action<IMemberConfigurationExpression<TSource>> memberOptions);

        void ForAllMembers(Action<IMemberConfigurationExpression<TSource>> memberOptions);

        IMappingExpression<TSource, TDestination> IncludeBase<TSourceBase, TDestinationBase>();

        IMappingExpression<TSource, TDestination> ConstructUsing(Func<TSource, TDestination> ctor);

        IMappingExpression<TSource, TDestination> AfterMap(Action<TSource, TDestination> afterFunction);

        IMappingExpression<TDestination, TSource> ReverseMap();

        IMappingExpression<TSource, TDestination> IgnoreAllPropertiesWithAnInaccessibleSetter();
    }

    public interface IMemberConfigurationExpression<TSource>
    {
        void MapFrom<TMember>(Expression<Func<TSource, TMember>> sourceMember);

        void Ignore();

        void UseValue<TValue>(TValue value);

        void ResolveUsing(Func<TSource, object> resolver);
    }
}
