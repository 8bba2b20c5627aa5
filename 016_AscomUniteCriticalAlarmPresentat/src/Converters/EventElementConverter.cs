/*
 * Converts event elements between the facade model and the screen row model with AutoMapper. Both
 * maps are registered in the global Mapper by the static constructor, before the first Convert
 * call.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    public static class EventElementConverter
    {
        static EventElementConverter()
        {
            Mapper.CreateMap<EventElementModel, EventElementGuiModel>();
            // The row holds its integration by id only; the server looks the integration up by it.
            Mapper.CreateMap<EventElementGuiModel, EventElementModel>()
                .ForMember(element => element.Integration, member => member.MapFrom(row => new IntegrationModel { Id = row.IntegrationId }));
        }

        public static EventElementGuiModel Convert(EventElementModel model)
        {
            return Mapper.Map<EventElementModel, EventElementGuiModel>(model);
        }

        /// <summary>
        /// The returned element's Integration is a new model that carries only the row's
        /// IntegrationId; its other members stay at their defaults.
        /// </summary>
        public static EventElementModel Convert(EventElementGuiModel model)
        {
            return Mapper.Map<EventElementGuiModel, EventElementModel>(model);
        }
    }
}
