// Stand-in for the AutoMapper 4 configuration interface: the members this code base calls.
using System;

namespace AutoMapper
{
    public interface IConfiguration
    {
        IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>();

        void CreateMap(Type sourceType, Type destinationType);
    }
}
