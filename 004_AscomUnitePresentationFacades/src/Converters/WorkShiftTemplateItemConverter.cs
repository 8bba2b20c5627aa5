/*
 * Converts work-shift template items both ways between the service data contract and the
 * presentation model through AutoMapper. The model-to-contract method is named ConvertWorkShift.
 * The static constructor runs MapperInitializer.Initialize before first use.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class WorkShiftTemplateItemConverter
    {
        static WorkShiftTemplateItemConverter()
        {
            MapperInitializer.Initialize();
        }

        public static WorkShiftTemplateItemModel Convert(this WorkShiftTemplateItemDataContract dataContract)
        {
            return Mapper.Map<WorkShiftTemplateItemModel>(dataContract);
        }

        public static WorkShiftTemplateItemDataContract ConvertWorkShift(this WorkShiftTemplateItemModel model)
        {
            return Mapper.Map<WorkShiftTemplateItemDataContract>(model);
        }
    }
}
