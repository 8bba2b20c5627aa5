/*
 * Reports assembly versions. GetLoaded lists every assembly referenced in the given assembly's
 * metadata, then the assembly itself, each with its four version parts. Merge joins two such lists
 * and drops entries whose name and all four version numbers match an earlier entry, using the
 * nested comparer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ascom.Unite.Services.DataContracts;


namespace Ascom.Unite.Services
{
    public static class VersionDataContractExtensions
    {
        public static IEnumerable<VersionDataContract> GetLoaded(this Assembly assembly)
        {
            var currentAssembly = assembly;

            // Versions come from the reference metadata, so they are the versions the assembly was
            // built against, whether or not those assemblies are loaded.
            var versions = currentAssembly.GetReferencedAssemblies()
                .Select(assemblyName => new VersionDataContract
                {
                    AssemblyName = assemblyName.FullName,
                    Major = assemblyName.Version.Major,
                    Minor = assemblyName.Version.Minor,
                    Build = assemblyName.Version.Build,
                    Revision = assemblyName.Version.Revision
                })
                .ToList();

            // The assembly itself is appended last, after all of its references.
            versions.Add(new VersionDataContract
            {
                AssemblyName = currentAssembly.FullName,
                Major = currentAssembly.GetName().Version.Major,
                Minor = currentAssembly.GetName().Version.Minor,
                Build = currentAssembly.GetName().Version.Build,
                Revision = currentAssembly.GetName().Version.Revision
            });

            return versions;
        }

        public static IEnumerable<VersionDataContract> Merge(this IEnumerable<VersionDataContract> first, IEnumerable<VersionDataContract> second)
        {
            // Deferred. Distinct keeps the first occurrence, so entries from first come before new
            // ones from second.
            return first.Concat(second).Distinct(new VersionDataContractComparer());
        }

        private class VersionDataContractComparer : IEqualityComparer<VersionDataContract>
        {
            public bool Equals(VersionDataContract x, VersionDataContract y)
            {
                // A null on either side is never equal, not even two nulls.
                if (y == null)
                {
                    return false;
                }

                if (x == null)
                {
                    return false;
                }

                // Same reference is a shortcut; otherwise equality needs the name and all four
                // version parts to match.
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                return x.AssemblyName == y.AssemblyName
                       && x.Major == y.Major
                       && x.Minor == y.Minor
                       && x.Build == y.Build
                       && x.Revision == y.Revision;
            }

            /// <summary>
            /// Combines the same five fields that Equals compares, so equal entries hash alike. A
            /// null entry hashes to 17.
            /// </summary>
            public int GetHashCode(VersionDataContract obj)
            {
                var hash = 17;
                if (obj != null)
                {
                    hash = (hash * 23) + (obj.AssemblyName).GetHashCode();
                    hash = (hash * 23) + (obj.Major).GetHashCode();
                    hash = (hash * 23) + (obj.Minor).GetHashCode();
                    hash = (hash * 23) + (obj.Build).GetHashCode();
                    hash = (hash * 23) + (obj.Revision).GetHashCode();
                }

                return hash;
            }
        }
    }
}
