namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    /// <summary>
    /// Provides conversion between the View <see cref="DriverDataContract"/> <paramref name="dataContract"/> and the View <see cref="DriverModel" />.
    /// </summary>
    public static class DriverConverter
    {
        /// <summary>
        /// The static constructor runs MapperInitializer before drivers are mapped.
        /// </summary>
        static DriverConverter()
        {
            MapperInitializer.Initialize();
        }

        public static DriverModel Convert(this DriverDataContract dataContract)
        {
            return Mapper.Map<DriverModel>(dataContract);
        }

        public static DriverDataContract Convert(this DriverModel model)
        {
            return Mapper.Map<DriverDataContract>(model);
        }
    }
}
