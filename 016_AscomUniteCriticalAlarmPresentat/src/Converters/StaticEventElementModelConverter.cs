/*
 * Creates a new static event element value from its template through two AutoMapper maps
 * registered in the static constructor. The value map takes EventElement from the template's
 * element template, and AutoMapper converts that member with the element map.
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

    public static class StaticEventElementModelConverter
    {
        static StaticEventElementModelConverter()
        {
            // A new event's value gets no id of its own (the template's is a Guid); its element is the
            // template's element, named by the element template's id.
            Mapper.CreateMap<StaticEventElementValueTemplateModel, StaticEventElementValueModel>()
                .ForMember(value => value.Id, member => member.Ignore())
                .ForMember(value => value.Timestamp, member => member.Ignore())
                .ForMember(value => value.EventElement, member => member.MapFrom(template => template.EventElementTemplate));
            // The element's Id and Timestamp stay at their defaults, and TemplateId records the
            // element template it came from.
            Mapper.CreateMap<EventElementTemplateModel, EventElementModel>()
                .ForMember(element => element.Id, member => member.Ignore())
                .ForMember(element => element.Timestamp, member => member.Ignore())
                .ForMember(element => element.TemplateId, member => member.MapFrom(template => (Guid?)template.Id));
        }

        /// <summary>
        /// The result has not been stored: it carries no server id or timestamp of its own.
        /// </summary>
        public static StaticEventElementValueModel Converter(StaticEventElementValueTemplateModel model)
        {
            return Mapper.Map<StaticEventElementValueTemplateModel, StaticEventElementValueModel>(model);
        }
    }
}
