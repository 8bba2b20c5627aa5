/*
 * Maps Active Directory validation results between the service data contract and the presentation
 * model, in both directions, through AutoMapper.
 */
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class ActiveDirectoryValidationConverter
    {
        /// <summary>
        /// The static constructor runs MapperInitializer.Initialize before either Convert executes
        /// for the first time.
        /// </summary>
        static ActiveDirectoryValidationConverter() => MapperInitializer.Initialize();

        public static ActiveDirectoryValidationModel Convert(this ActiveDirectoryValidationDataContract dataContract)
        {
            return Mapper.Map<ActiveDirectoryValidationModel>(dataContract);
        }

        public static ActiveDirectoryValidationDataContract Convert(this ActiveDirectoryValidationModel model)
        {
            return Mapper.Map<ActiveDirectoryValidationDataContract>(model);
        }
    }
}
