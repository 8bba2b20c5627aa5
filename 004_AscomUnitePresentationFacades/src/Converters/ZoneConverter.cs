/*
 * Converts zones both ways between the service data contract and the presentation model, each with
 * one AutoMapper call, after the static constructor has run MapperInitializer.Initialize.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class ZoneConverter
    {
        static ZoneConverter()
        {
            MapperInitializer.Initialize();
        }

        public static ZoneModel Convert(this ZoneDataContract dataContract)
        {
            return Mapper.Map<ZoneModel>(dataContract);
        }

        public static ZoneDataContract Convert(this ZoneModel model)
        {
            return Mapper.Map<ZoneDataContract>(model);
        }
    }
}
