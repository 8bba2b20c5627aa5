/*
 * Turns facade event kinds into screen models through an AutoMapper map that the static
 * constructor registers before the first Convert call; no reverse conversion is registered.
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

    public static class EventKindGuiConverter
    {
        static EventKindGuiConverter()
        {
            Mapper.CreateMap<EventKindModel, EventKindGuiModel>();
        }

        public static EventKindGuiModel Convert(EventKindModel model)
        {
            return Mapper.Map<EventKindModel, EventKindGuiModel>(model);
        }
    }
}
