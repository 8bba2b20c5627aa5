/*
 * Converts a module-to-integration-kind mapping to its contract, casting both stored ints to their
 * contract enums; a null mapping throws ArgumentNullException.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class IntegrationModuleMappingConverter
    {
        public static IntegrationModuleMappingDataContract Convert(this IntegrationModuleMapping mapping)
        {
            if (mapping == null)
            {
                throw new ArgumentNullException(nameof(mapping));
            }

            // The casts do not check range, so an int with no matching enum member passes through
            // as an unnamed enum value.
            return new IntegrationModuleMappingDataContract
            {
                Id = mapping.Id,
                ModuleKind = (ModuleTypeDataContract)mapping.ModuleKind,
                IntegrationKind = (IntegrationKindDataContract)mapping.IntegrationKind
            };
        }
    }
}
