/*
 * Copies the module Unite contract's interfaces and module key into the service capability
 * contract, with no null check on the source.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    using Ascom.Unite.Modules.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts;

    public static class UniteConverter
    {
        public static UniteCapabilityDataContract Convert(this Modules.Services.DataContracts.UniteDataContract source)
        {
            return new UniteCapabilityDataContract()
                {
                    Interfaces = source.Interfaces,
                    ModuleKey = source.ModuleKey
                };
        }
    }
}
