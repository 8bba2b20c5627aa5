using System.Linq;
using Ascom.Unite.License.Utilities;
using Ascom.Unite.License.Utilities.Models;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provide the extension methods for converting the <see cref="UniteCapability"/>.
    /// </summary>
    static class UniteCapabilityConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source model into data contract.
        /// </summary>
        /// <param name="uniteCapability">The source model.</param>
        /// <returns>The data contract.</returns>
        public static UniteCapabilityDataContract Convert(this UniteCapability uniteCapability)
        {
            // Starts from an empty model so CustomerName is read safely even when no key file is
            // present.
            var moduleKeyFileDataModel = new ModuleKeyFileDataModel();
            var validKeyFile = false;

            // An empty or null key file is reported as invalid without being parsed.
            if (!string.IsNullOrEmpty(uniteCapability.ModuleKeyFile))
            {
                validKeyFile = ModuleKeyFile.ParseAndValidateModuleKeyFile(uniteCapability.ModuleKeyFile, out moduleKeyFileDataModel);
            }

            return new UniteCapabilityDataContract
                   {
                       ModuleKey = uniteCapability.ModuleKey,
                       CustomerName = moduleKeyFileDataModel.Customer,
                       ValidModuleKey = validKeyFile,
                       Interfaces = uniteCapability.Interfaces.Select(item => item.Interface).ToArray()
                   };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract.</param>
        public static void Populate(this UniteCapability target, UniteCapabilityDataContract source)
        {
            // Interfaces are only appended, never cleared, so calling this on an entity that
            // already has some adds to them.
            target.ModuleKey = source.ModuleKey;

            foreach (var item in source.Interfaces ?? Enumerable.Empty<string>())
            {
                target.Interfaces.Add(new UniteCapabilityInterface { Interface = item });
            }
        }

        #endregion Extensions
    }
}
