/*
 * Converts lite user assignments both ways between the service data contract and the presentation
 * model, each with one AutoMapper call. The static constructor runs MapperInitializer.Initialize
 * before the first conversion.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class UserAssignmentLiteConverter
    {
        static UserAssignmentLiteConverter()
        {
            MapperInitializer.Initialize();
        }

        public static UserAssignmentLiteModel Convert(this UserAssignmentLiteDataContract dataContract)
        {            
            return Mapper.Map<UserAssignmentLiteModel>(dataContract);
        }

        public static UserAssignmentLiteDataContract Convert(this UserAssignmentLiteModel model)
        {
            return Mapper.Map<UserAssignmentLiteDataContract>(model);
        }
    }
}
