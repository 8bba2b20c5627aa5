/*
 * Registers AutoMapper maps on the static global Mapper configuration by scanning the public types
 * of given assemblies. Each scan finds concrete classes implementing IMapFrom<>, IMapTo<> or
 * IHaveCustomMappings and turns them into CreateMap calls or custom mapping callbacks.
 * GlobalIgnore edits type maps that already exist, so it takes effect only when called after the
 * maps are loaded. Validation is then left to AssertConfigurationIsValid.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using AutoMapper;
using AutoMapper.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Ascom.Unite.UtilityLibrary.AutoMapperHelpers
{
    public static class AutoMapperConfigurator
    {
        public static void LoadMapsFromAssemblyContainingType<TType>()
        {
            // The type argument only selects which assembly is scanned.
            LoadMapsFromAssemblies(typeof(TType).Assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadMapsFromCaller()
        {
            // Uses the assembly of the method that calls this one; kept out of line so that
            // inlining cannot change which assembly that is.
            LoadMapsFromAssemblies(Assembly.GetCallingAssembly());
        }

        public static void LoadMapsFromAssemblies(params Assembly[] assemblies)
        {
            // GetExportedTypes returns only public types, so non-public classes implementing the
            // marker interfaces are never registered.
            Type[] allTypes = assemblies.SelectMany(a => a.GetExportedTypes()).ToArray();

            // All loaders write into the single static configuration, so repeated calls accumulate
            // maps there.
            IConfiguration cfg = Mapper.Configuration;

            LoadIMapFromMappings(cfg, allTypes);
            LoadIMapToMappings(cfg, allTypes);
            // Custom mappings run last, after every interface-declared map from the same scan is
            // already created.
            LoadCustomMappings(cfg, allTypes);
        }

        /// <summary>
        /// Walks all registered type maps and ignores the named properties on destinations
        /// assignable to baseClass, including subclasses.
        /// </summary>
        public static void GlobalIgnore(Type baseClass, params string[] propertyNamesToIgnore)
        {
            foreach (var typeMap in Mapper.GetAllTypeMaps())
            {
                if (baseClass.IsAssignableFrom(typeMap.DestinationType))
                {
                    foreach (var prop in propertyNamesToIgnore)
                    {
                        // Names not found as public properties on the destination are silently
                        // skipped.
                        var pi = typeMap.DestinationType.GetProperty(prop);
                        if (pi != null)
                        {
                            typeMap.FindOrCreatePropertyMapFor(new PropertyAccessor(pi)).Ignore();
                        }
                    }
                }
            }
        }

        public static void AssertConfigurationIsValid()
        {
            Mapper.AssertConfigurationIsValid();
        }

        private static void LoadCustomMappings(IConfiguration cfg, IEnumerable<Type> types)
        {
            // Activator.CreateInstance needs a public parameterless constructor and throws if the
            // type lacks one.
            var maps = from t in types
                       from i in t.GetUninheritedInterfaces()
                       where typeof(IHaveCustomMappings).IsAssignableFrom(t) &&
                             !t.IsAbstract &&
                             !t.IsInterface
                       select (IHaveCustomMappings)Activator.CreateInstance(t);

            // Materializing first builds every instance before any CreateMappings call runs.
            foreach (var map in maps.ToArray())
            {
                map.CreateMappings(cfg);
            }
        }

        private static void LoadIMapFromMappings(IConfiguration cfg, IEnumerable<Type> types)
        {
            var maps = from t in types
                       from i in t.GetUninheritedInterfaces()
                       where i.IsGenericType &&
                             i.GetGenericTypeDefinition() == typeof(IMapFrom<>) &&
                             !t.IsAbstract &&
                             !t.IsInterface
                       select new
                       {
                           // For class OrderDto : IMapFrom<Order>, this yields the map Order to
                           // OrderDto.
                           source = i.GetGenericArguments()[0],
                           destination = t
                       };

            foreach (var map in maps.ToArray())
            {
                cfg.CreateMap(map.source, map.destination);
            }
        }

        private static void LoadIMapToMappings(IConfiguration cfg, IEnumerable<Type> types)
        {
            var maps = from t in types
                       from i in t.GetUninheritedInterfaces()
                       where i.IsGenericType &&
                             i.GetGenericTypeDefinition() == typeof(IMapTo<>) &&
                             !t.IsAbstract &&
                             !t.IsInterface
                       select new
                       {
                           // The reverse of IMapFrom: class OrderDto : IMapTo<Order> yields
                           // OrderDto to Order.
                           source = t,
                           destination = i.GetGenericArguments()[0]
                       };

            foreach (var map in maps.ToArray())
            {
                cfg.CreateMap(map.source, map.destination);
            }
        }
    }
}
