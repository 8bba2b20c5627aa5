/*
 * Copies module identity details into the service module information contract.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    using Ascom.Unite.Services.DataContracts;

    public static class ModuleInformationConverter
    {
        public static ModuleInformationDataContract Convert(this Modules.Services.DataContracts.ModuleInformationDataContract source)
        {
            // BrandKind, HardwareKind and ModuleKind are cast by numeric value, so each module
            // enum must number its members like its service counterpart. The strings copy
            // unchanged, and a null source throws NullReferenceException.
            return
                new ModuleInformationDataContract()
                    {
                        BrandKind = (BrandKindDataContract)source.BrandKind,
                        HardwareKind = (HardwareKindDataContract)source.HardwareKind,
                        HostName = source.HostName,
                        MacAddress = source.MacAddress,
                        ModuleKind = (ModuleTypeDataContract)source.ModuleKind,
                        SoftwareName = source.SoftwareName,
                        SoftwareVersion = source.SoftwareVersion
                    };
        }
    }
}
