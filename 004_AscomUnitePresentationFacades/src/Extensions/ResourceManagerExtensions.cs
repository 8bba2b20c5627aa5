using System;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Ascom.Unite.Presentation.Facades.Extensions
{
    /// <summary>
    /// Defines the <see cref="ResourceManagerExtensions" />.
    /// </summary>
    public static class ResourceManagerExtensions
    {
        // -----------------------------------------------------------------
        // Static Methods

        /// <summary>
        /// Returns the value of the string resource localized for the
        /// current UI culture.
        /// </summary>
        /// <param name="resourceManager">The resource manager to extend.</param>
        /// <param name="name">The name of the string resource.</param>
        /// <returns>The value of the resource localized for the current UI culture.
        /// </returns>
        public static string GetStringSafe(this ResourceManager resourceManager, string name)
        {
            // Null, empty or whitespace names are handed back unchanged instead of being looked
            // up.
            if(String.IsNullOrWhiteSpace(name))
            {
                return name;
            }
            // The UI culture of the calling thread decides the language, so calls from other
            // threads may resolve differently.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
            // The returning string looks a bit awkward but sometimes only an empty space is returned
            // which breaks all the layout stuff.
            return resourceManager.GetString(name, currentCulture) ?? $"<{name}> ({currentCulture.Name})";
        }
    }
}
