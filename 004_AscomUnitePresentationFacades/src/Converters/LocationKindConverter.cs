/*
 * Converts location kinds both ways between data contract and presentation model with AutoMapper.
 * The location converters, by contrast, cast Kind directly.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using global::AutoMapper;

    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class LocationKindConverter
    {
        /// <summary>
        /// Runs MapperInitializer.Initialize before the first Convert call on this class.
        /// </summary>
        static LocationKindConverter()
        {
            MapperInitializer.Initialize();
        }

        public static LocationKindModel Convert(this LocationKindDataContract dataContract)
        {
            return Mapper.Map<LocationKindModel>(dataContract);
        }

        public static LocationKindDataContract Convert(this LocationKindModel model)
        {
            return Mapper.Map<LocationKindDataContract>(model);
        }
    }
}
