/*
 * Turns an application data contract into its presentation model through AutoMapper, after the
 * static constructor has run MapperInitializer.Initialize for the class.
 */
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class ApplicationConverter
    {
        static ApplicationConverter() => MapperInitializer.Initialize();

        public static ApplicationModel Convert(this ApplicationDataContract dataContract)
        {
            return Mapper.Map<ApplicationModel>(dataContract);
        }
    }
}
