using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// The ModuleService converter class
    /// </summary>
    internal static class ModuleServiceConverter
    {
        /// <summary>
        /// Convert a <see cref="ModuleService"/> to a <see cref="string"/>
        /// </summary>
        public static string Convert(this ModuleService item)
        {
            // A service is represented on the contract by its name alone.
            return item.Name;
        }
    }
}
