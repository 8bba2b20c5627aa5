// Stand-in for the AutoMapper 4 static API (not served): keeps the registered maps and hands the mapping on to the served AutoMapper package.
extern alias AM8;

using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoMapper
{
    /// <summary>
    /// One process-wide set of maps. Registering or changing a map drops the built mapper; the next
    /// Map call builds a new one from all maps registered so far.
    /// </summary>
    public static class Mapper
    {
        // Also held while a map's configuration changes, so that no build reads a map half-changed.
        internal static readonly object Sync = new object();

        // Registering a pair again replaces its earlier configuration.
        private static readonly Dictionary<Tuple<Type, Type>, TypeMap> TypeMaps = new Dictionary<Tuple<Type, Type>, TypeMap>();

        private static AM8::AutoMapper.MapperConfiguration configuration;
        private static AM8::AutoMapper.IMapper engine;
        private static AM8::AutoMapper.IMapper dynamicEngine;

        public static IConfiguration Configuration { get; } = new MapperConfigurationStore();

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            return Register(new MappingExpression<TSource, TDestination>(AM8::AutoMapper.MemberList.Destination));
        }

        public static TDestination Map<TDestination>(object source)
        {
            return Engine.Map<TDestination>(source);
        }

        public static TDestination Map<TSource, TDestination>(TSource source)
        {
            return Engine.Map<TSource, TDestination>(source);
        }

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return Engine.Map(source, destination);
        }

        /// <summary>
        /// Maps between two types whether or not a map was registered for them; a missing map, also
        /// for nested members, is created on first use.
        /// </summary>
        public static object DynamicMap(object source, object destination, Type sourceType, Type destinationType)
        {
            AM8::AutoMapper.IMapper mapper;
            lock (Sync)
            {
                EnsureMap(sourceType, destinationType);
                mapper = dynamicEngine ?? (dynamicEngine = Build(true).CreateMapper());
            }

            return mapper.Map(source, destination, sourceType, destinationType);
        }

        public static TypeMap[] GetAllTypeMaps()
        {
            lock (Sync)
            {
                return TypeMaps.Values.ToArray();
            }
        }

        public static void AssertConfigurationIsValid()
        {
            lock (Sync)
            {
                (configuration ?? Build(false)).AssertConfigurationIsValid();
            }
        }

        internal static void EnsureMap(Type sourceType, Type destinationType)
        {
            lock (Sync)
            {
                if (!TypeMaps.ContainsKey(Tuple.Create(sourceType, destinationType)))
                {
                    CreateMap(sourceType, destinationType, AM8::AutoMapper.MemberList.Destination);
                }
            }
        }

        internal static void CreateMap(Type sourceType, Type destinationType, AM8::AutoMapper.MemberList memberList)
        {
            var map = (TypeMap)Activator.CreateInstance(typeof(MappingExpression<,>).MakeGenericType(sourceType, destinationType), memberList);
            Register(map);
        }

        internal static T Register<T>(T map) where T : TypeMap
        {
            lock (Sync)
            {
                TypeMaps[Tuple.Create(map.SourceType, map.DestinationType)] = map;
                Changed();
            }

            return map;
        }

        internal static void Changed()
        {
            lock (Sync)
            {
                configuration = null;
                engine = null;
                dynamicEngine = null;
            }
        }

        private static AM8::AutoMapper.IMapper Engine
        {
            get
            {
                lock (Sync)
                {
                    if (engine == null)
                    {
                        configuration = Build(false);
                        engine = configuration.CreateMapper();
                    }

                    return engine;
                }
            }
        }

        private static AM8::AutoMapper.MapperConfiguration Build(bool createMissingTypeMaps)
        {
            var maps = TypeMaps.Values.ToArray();
            return new AM8::AutoMapper.MapperConfiguration(cfg =>
            {
                cfg.CreateMissingTypeMaps = createMissingTypeMaps;

                // As in AutoMapper 4, a destination is built through its public parameterless constructor
                // where it has one and the member maps then fill it; otherwise through TypeMap.MappingConstructor.
                cfg.ShouldUseConstructor = c => c.GetParameters().Length == 0 || c == TypeMap.MappingConstructor(c.DeclaringType);
                foreach (var map in maps)
                {
                    map.Apply(cfg);
                }
            });
        }

        private sealed class MapperConfigurationStore : IConfiguration
        {
            public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
            {
                return Mapper.CreateMap<TSource, TDestination>();
            }

            public void CreateMap(Type sourceType, Type destinationType)
            {
                Mapper.CreateMap(sourceType, destinationType, AM8::AutoMapper.MemberList.Destination);
            }
        }
    }
}
