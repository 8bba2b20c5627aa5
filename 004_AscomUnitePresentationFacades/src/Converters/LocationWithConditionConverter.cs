/*
 * Maps a location-with-condition contract to its presentation model with AutoMapper, in one
 * direction only.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using global::AutoMapper;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class LocationWithConditionConverter
    {
        /// <summary>
        /// Ensures that initialization has happened before Mapper.Map is first used here.
        /// </summary>
        static LocationWithConditionConverter()
        {
            MapperInitializer.Initialize();
        }

        public static LocationWithConditionModel Convert(this LocationWithConditionDataContract dataContract)
        {
            return Mapper.Map<LocationWithConditionModel>(dataContract);
        }
    }
}
