/*
 * Turns facade integrations into the UI integration model through an AutoMapper map that the
 * static constructor registers before the first Convert call; only this direction is mapped.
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

    public static class IntegrationConverter
    {
        static IntegrationConverter()
        {
            Mapper.CreateMap<IntegrationModel, IntegrationUiModel>();
        }

        public static IntegrationUiModel Convert(IntegrationModel model)
        {
            return Mapper.Map<IntegrationModel, IntegrationUiModel>(model);
        }
    }
}
