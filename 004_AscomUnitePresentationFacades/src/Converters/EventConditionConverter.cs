/*
 * Converts event conditions in both directions between the service data contract and the
 * presentation model, each with one AutoMapper call. The static constructor runs
 * MapperInitializer.Initialize before either conversion first runs.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class EventConditionConverter
    {
        static EventConditionConverter()
        {
            MapperInitializer.Initialize();
        }

        public static EventConditionModel Convert(this EventConditionDataContract dataContract)
        {
            return Mapper.Map<EventConditionModel>(dataContract);
        }

        public static EventConditionDataContract Convert(this EventConditionModel model)
        {
            return Mapper.Map<EventConditionDataContract>(model);
        }
    }
}
