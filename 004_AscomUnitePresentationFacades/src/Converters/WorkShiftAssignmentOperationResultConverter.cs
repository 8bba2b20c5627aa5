/*
 * Converts work-shift assignment operation results both ways between the service data contract and
 * the presentation model, each with one AutoMapper call. The static constructor runs
 * MapperInitializer.Initialize before the first conversion in this class.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class WorkShiftAssignmentOperationResultConverter
    {
        static WorkShiftAssignmentOperationResultConverter()
        {
            MapperInitializer.Initialize();
        }

        public static WorkShiftAssignmentOperationResultModel Convert(
                    this WorkShiftAssignmentOperationResultDataContract dataContract)
        {
            return Mapper.Map<WorkShiftAssignmentOperationResultModel>(dataContract);
        }

        public static WorkShiftAssignmentOperationResultDataContract Convert(
                    this WorkShiftAssignmentOperationResultModel model)
        {
            return Mapper.Map<WorkShiftAssignmentOperationResultDataContract>(model);
        }
    }
}
