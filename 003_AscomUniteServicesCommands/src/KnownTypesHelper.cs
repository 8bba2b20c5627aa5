/*
 * Builds known-type lists for data contract serialization by scanning an assembly's public types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.Commands
{
    internal static class KnownTypesHelper
    {
        public static IEnumerable<Type> GetKnownTypes<T>()
        {
            var knownTypes = new List<Type>();
            // Scans only T's own assembly; T itself qualifies, and open generic definitions are
            // dropped.
            var exportedTypes = typeof(T).Assembly.GetExportedTypes().Where(x =>
                typeof(T).IsAssignableFrom(x) && !x.IsGenericTypeDefinition);

            knownTypes.AddRange(exportedTypes);
            return knownTypes;
        }
    }
}
