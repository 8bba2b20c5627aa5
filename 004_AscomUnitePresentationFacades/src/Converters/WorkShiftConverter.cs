/*
 * Converts work shifts both ways between the service data contract and the presentation model,
 * each with one AutoMapper call, after the static constructor has run
 * MapperInitializer.Initialize.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class WorkShiftConverter
    {
        static WorkShiftConverter()
        {
            MapperInitializer.Initialize();
        }

        public static WorkShiftModel Convert(this WorkShiftDataContract dataContract)
        {
            return Mapper.Map<WorkShiftModel>(dataContract);
        }

        public static WorkShiftDataContract Convert(this WorkShiftModel model)
        {
            return Mapper.Map<WorkShiftDataContract>(model);
        }
    }
}
