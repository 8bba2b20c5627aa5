/*
 * Maps the address kind enum between view model and data contract in both directions through
 * AutoMapper.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    /// <summary>
    /// Provides conversion between the View DataContracts <paramref name="DeviceAddressKindDataContract"/> and the View <see cref="DeviceAddressKindModel" />.
    /// </summary>
    public static class DeviceAddressKindConverter
    {
        static DeviceAddressKindConverter()
        {
            // This runs once, before the first call to either Convert, so the shared mappings
            // exist by the time they are used.
            MapperInitializer.Initialize();
        }

        public static DeviceAddressKindModel Convert(this DeviceAddressKindDataContract dataContract)
        {
            return Mapper.Map<DeviceAddressKindModel>(dataContract);
        }

        public static DeviceAddressKindDataContract Convert(this DeviceAddressKindModel model)
        {
            return Mapper.Map<DeviceAddressKindDataContract>(model);
        }
    }
}
