// Stand-in for the AutoMapper 4 Profile: its maps go to the one static configuration.
namespace AutoMapper
{
    public abstract class Profile
    {
        public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            return Mapper.CreateMap<TSource, TDestination>();
        }
    }
}
