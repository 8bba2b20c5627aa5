namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    /// <summary>
    /// Provides conversion between the View <see cref="EnvironmentDataContract"/> <paramref name="dataContract"/> and the View <see cref="EnvironmentModel" />.
    /// </summary>
    public static class EnvironmentConverter
    {
        /// <summary>
        /// The static constructor runs MapperInitializer before environments are mapped.
        /// </summary>
        static EnvironmentConverter()
        {
            MapperInitializer.Initialize();
        }

        public static EnvironmentModel Convert(this EnvironmentDataContract dataContract)
        {
            return Mapper.Map<EnvironmentModel>(dataContract);  
        }
    }
}
