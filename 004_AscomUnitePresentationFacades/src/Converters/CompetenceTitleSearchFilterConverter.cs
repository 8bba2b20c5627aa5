namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Models;
    using AutoMapper;
    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// Provides conversion between the View <see cref="CompetenceTitleSearchFilterDataContract"/> <paramref name="dataContract"/> and the View <see cref="CompetenceTitleSearchFilterModel" />.
    /// </summary>
    public static class CompetenceTitleSearchFilterConverter
    {
        /// <summary>
        /// The static constructor runs MapperInitializer before the filter is mapped.
        /// </summary>
        static CompetenceTitleSearchFilterConverter()
        {
            MapperInitializer.Initialize();
        }

        public static CompetenceTitleSearchFilterDataContract Convert(this CompetenceTitleSearchFilterModel model)
        {
            return Mapper.Map<CompetenceTitleSearchFilterDataContract>(model);
        }
    }
}
