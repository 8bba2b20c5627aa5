/*
 * Converts unit assignment reports in both directions between the service data contract and the
 * presentation model, each with one AutoMapper call. The static constructor calls
 * MapperInitializer.Initialize, so it runs before the first conversion in this class.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class UnitAssignmentReportConverter
    {
        static UnitAssignmentReportConverter()
        {
            MapperInitializer.Initialize();
        }

        public static UnitAssignmentReportModel Convert(this UnitAssignmentReportDataContract dataContract)
        {            
            return Mapper.Map<UnitAssignmentReportModel>(dataContract);
        }

        public static UnitAssignmentReportDataContract Convert(this UnitAssignmentReportModel model)
        {
            return Mapper.Map<UnitAssignmentReportDataContract>(model);
        }
    }
}
