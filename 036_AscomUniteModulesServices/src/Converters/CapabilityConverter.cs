/*
 * Translates a module capability contract into the Unite service capability contract, converting
 * each of its sub-parts through their own Convert extensions.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    using Ascom.Unite.Services.DataContracts;

    public static class CapabilityConverter
    {
        public static CapabilityDataContract Convert(this Modules.Services.DataContracts.CapabilityDataContract capability)
        {
            // Sub-parts that are absent stay null and are never passed to the sibling converters,
            // which do not check their input for null.
            return new CapabilityDataContract()
                {
                    ModuleInformation =
                        capability.ModuleInformation != null
                            ? capability.ModuleInformation.Convert()
                            : null,
                    IpDect = capability.IpDect != null ? capability.IpDect.Convert() : null,
                    Unite = capability.Unite != null ? capability.Unite.Convert() : null,
                    Api = capability.ModuleApi != null ? capability.ModuleApi.Convert() : null,
                };
        }
    }
}
