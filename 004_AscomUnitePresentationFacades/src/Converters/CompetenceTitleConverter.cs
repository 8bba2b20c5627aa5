/*
 * Converts competence titles between the service data contract and the view model in both
 * directions through AutoMapper, and copies one model onto an existing one. The Project overload
 * that takes a callback raises a flag before the copy and lowers it afterwards.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// Provides conversion methods for converting DataContracts to <see cref="CompetenceTitleModel"/>.
    /// </summary>
    public static class CompetenceTitleConverter
    {
        static CompetenceTitleConverter()
        {
            MapperInitializer.Initialize();
        }

        public static CompetenceTitleModel Convert(this CompetenceTitleDataContract dataContract)
        {
            return Mapper.Map<CompetenceTitleModel>(dataContract);
        }

        public static CompetenceTitleDataContract Convert(this CompetenceTitleModel model)
        {
            return Mapper.Map<CompetenceTitleDataContract>(model);
        }

        public static void Project(this CompetenceTitleModel source, CompetenceTitleModel target, Action<bool> protect)
        {
            // The flag is cleared in the finally block, so a failing map never leaves the
            // callback's flag raised.
            protect(true);
            try
            {
                Project(source, target);
            }
            finally
            {
                protect(false);
            }
        }

        public static void Project(this CompetenceTitleModel source, CompetenceTitleModel target)
        {
            Mapper.Map(source, target);
        }
    }
}
