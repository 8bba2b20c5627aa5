/*
 * Maps an integration module mapping data contract to its presentation model with AutoMapper,
 * after the static constructor has run MapperInitializer.Initialize.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using global::AutoMapper;

    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class IntegrationModuleMappingConverter
    {
        /// <summary>
        /// Runs before the first Convert call, so initialization comes before Mapper.Map.
        /// </summary>
        static IntegrationModuleMappingConverter()
        {
            MapperInitializer.Initialize();
        }

        public static IntegrationModuleMappingModel Convert(this IntegrationModuleMappingDataContract dataContract)
        {
            return Mapper.Map<IntegrationModuleMappingModel>(dataContract);
        }
    }
}
