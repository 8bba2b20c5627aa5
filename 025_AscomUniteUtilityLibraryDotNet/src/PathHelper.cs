/*
 * Builds paths relative to the folder of the process's entry assembly rather than the current
 * working directory.
 */
using System.IO;
using System.Reflection;

namespace Ascom.Unite.UtilityLibrary.DotNet
{
    public static class PathHelper
    {
        public static string GetDirectoryOfEntryAssembly()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        public static string PrependWithDirectoryOfEntryAssembly(string relativePathOrFilename)
        {
            // Path.Combine returns the second argument unchanged when it is already a rooted path.
            return Path.Combine(GetDirectoryOfEntryAssembly(), relativePathOrFilename);
        }
    }
}
