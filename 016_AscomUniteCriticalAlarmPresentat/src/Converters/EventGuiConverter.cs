/*
 * Registers AutoMapper maps for events from the facade model to the screen model, from the screen
 * model back, and from one screen model to another. The methods use them either to create new
 * objects or to overwrite existing ones in place.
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

    /// <summary>
    /// Converts events between the facade model and the editable screen model.
    /// </summary>
    public static class EventGuiConverter
    {
        static EventGuiConverter()
        {
            Mapper.CreateMap<EventModel, EventGuiModel>();
            Mapper.CreateMap<EventGuiModel, EventModel>();
            Mapper.CreateMap<EventGuiModel, EventGuiModel>();
        }

        public static EventGuiModel Convert(EventModel model)
        {
            return Mapper.Map<EventModel, EventGuiModel>(model);
        }

        public static EventModel Convert(EventGuiModel model)
        {
            return Mapper.Map<EventGuiModel, EventModel>(model);
        }

        /// <summary>
        /// Copies the source's mapped members onto the existing target instead of creating a new
        /// object, using the screen-to-screen map, so anything that already holds the target sees
        /// the new values.
        /// </summary>
        public static void Project(EventGuiModel source, EventGuiModel target)
        {
            Mapper.Map(source, target);
        }

        /// <summary>
        /// The parameter order is reversed here, target first, unlike Project: the facade event's
        /// values are written into the existing screen model.
        /// </summary>
        public static void Populate(EventGuiModel target, EventModel source)
        {
            Mapper.Map(source, target);
        }
    }
}
