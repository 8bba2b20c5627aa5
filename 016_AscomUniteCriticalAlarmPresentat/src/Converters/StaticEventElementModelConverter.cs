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
            Mapper.CreateMap<StaticEventElementValueTemplateModel, StaticEventElementValueModel>();
        }

        public static StaticEventElementValueModel Converter(StaticEventElementValueTemplateModel model)
        {
            return Mapper.Map<StaticEventElementValueTemplateModel, StaticEventElementValueModel>(model);
        }
    }
}
