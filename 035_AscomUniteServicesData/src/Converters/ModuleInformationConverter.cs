/*
 * Copies seven module description fields between the model and its data contract in both
 * directions; brand, hardware and module kind are integers in the model and enums in the contract.
 */
namespace Ascom.Unite.Services.Data.Converters
{
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;

    internal static class ModuleInformationConverter
    {
        public static ModuleInformationDataContract Convert(this ModuleInformation moduleInformation)
        {
            // The enum casts from stored integers are unchecked, so a number with no named member
            // still gives an enum value.
            return new ModuleInformationDataContract()
            {
                BrandKind = (BrandKindDataContract)moduleInformation.BrandKind,
                HardwareKind = (HardwareKindDataContract)moduleInformation.HardwareKind,
                HostName = moduleInformation.HostName,
                MacAddress = moduleInformation.MacAddress,
                ModuleKind = (ModuleTypeDataContract)moduleInformation.ModuleKind,
                SoftwareName = moduleInformation.SoftwareName,
                SoftwareVersion = moduleInformation.SoftwareVersion
            };
        }

        /// <summary>
        /// Overwrites every mapped field on the target with the source value, including null
        /// strings, so fields are not merged.
        /// </summary>
        public static void Populate(this ModuleInformation target, ModuleInformationDataContract source)
        {
            target.BrandKind = (int)source.BrandKind;
            target.HardwareKind = (int)source.HardwareKind;
            target.HostName = source.HostName;
            target.MacAddress = source.MacAddress;
            target.ModuleKind = (int)source.ModuleKind;
            target.SoftwareName = source.SoftwareName;
            target.SoftwareVersion = source.SoftwareVersion;
        }
    }
}
