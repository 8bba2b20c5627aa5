/*
 * Converts event assignments and their event conditions between the facade models and the screen
 * models in both directions, using AutoMapper. The static constructor registers all four maps in
 * AutoMapper's global static Mapper. The runtime runs it before either Convert is first used, so
 * the maps always exist when needed, and they stay registered for any other code that uses Mapper.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using AutoMapper;

    public static class EventAssignmentGuiConverter
    {
        static EventAssignmentGuiConverter()
        {
            Mapper.CreateMap<EventAssignmentModel, EventAssignmentGuiModel>();
            Mapper.CreateMap<EventAssignmentGuiModel, EventAssignmentModel>();
            Mapper.CreateMap<EventConditionModel, EventConditionGuiModel>();
            Mapper.CreateMap<EventConditionGuiModel, EventConditionModel>();
        }

        public static EventAssignmentGuiModel Convert(EventAssignmentModel model)
        {
            return Mapper.Map<EventAssignmentModel, EventAssignmentGuiModel>(model);
        }

        public static EventAssignmentModel Convert(EventAssignmentGuiModel model)
        {
            return Mapper.Map<EventAssignmentGuiModel, EventAssignmentModel>(model);
        }
    }
}
