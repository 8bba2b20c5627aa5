/*
 * Converts location conditions both ways between data contract and presentation model with
 * AutoMapper's static Mapper.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using global::AutoMapper;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class LocationConditionConverter
    {
        /// <summary>
        /// Guarantees that MapperInitializer.Initialize has run before either Convert uses
        /// Mapper.Map.
        /// </summary>
        static LocationConditionConverter()
        {
            MapperInitializer.Initialize();
        }

        public static LocationConditionModel Convert(this LocationConditionDataContract dataContract)
        {
            return Mapper.Map<LocationConditionModel>(dataContract);
        }

        public static LocationConditionDataContract Convert(this LocationConditionModel model)
        {
            return Mapper.Map<LocationConditionDataContract>(model);
        }
    }
}
