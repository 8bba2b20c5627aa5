/*
 * Turns a user search filter model into its service data contract with one AutoMapper call, after
 * the static constructor has run MapperInitializer.Initialize.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class UserSearchFilterConverter
    {
        static UserSearchFilterConverter()
        {
            MapperInitializer.Initialize();
        }

        public static UserSearchFilterDataContract Convert(this UserSearchFilterModel model)
        {
            return Mapper.Map<UserSearchFilterDataContract>(model);
        }
    }
}
