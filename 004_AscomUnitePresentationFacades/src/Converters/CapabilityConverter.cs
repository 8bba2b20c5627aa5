/*
 * Maps a capability data contract to its presentation model through AutoMapper; the static
 * constructor runs MapperInitializer.Initialize before the first call.
 */
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class CapabilityConverter
    {
        static CapabilityConverter() => MapperInitializer.Initialize();

        public static CapabilityModel Convert(this CapabilityDataContract dataContract)
        {
            return Mapper.Map<CapabilityModel>(dataContract);
        }
    }
}
