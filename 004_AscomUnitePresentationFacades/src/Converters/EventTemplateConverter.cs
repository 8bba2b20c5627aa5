/*
 * Converts event templates both ways between the service data contract and the presentation model,
 * handing each direction to AutoMapper's static Mapper.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using global::AutoMapper;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    using Models;

    public static class EventTemplateConverter
    {
        /// <summary>
        /// Runs once per application domain, before the first Convert call on this class, so
        /// MapperInitializer.Initialize has been called before either Mapper.Map call runs.
        /// </summary>
        static EventTemplateConverter()
        {
            MapperInitializer.Initialize();
        }

        public static EventTemplateModel Convert(this EventTemplateDataContract dataContract)
        {
            return Mapper.Map<EventTemplateModel>(dataContract);
        }

        public static EventTemplateDataContract Convert(this EventTemplateModel model)
        {
            return Mapper.Map<EventTemplateDataContract>(model);
        }
    }
}
