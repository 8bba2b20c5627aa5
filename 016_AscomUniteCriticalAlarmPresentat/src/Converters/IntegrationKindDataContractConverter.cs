namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using AutoMapper;

    /// <summary>
    /// Gives the relational-map owner name and the module kind that belong to an integration kind.
    /// </summary>
    public static class IntegrationKindDataContractConverter
    {
        public static string ConvertToOwnerName(IntegrationKindModel kind)
        {
            return kind.ToString();
        }

        public static bool IsIntegratedNurseCall(IntegrationKindModel kind)
        {
            return kind == IntegrationKindModel.IntegratedNurseCall || kind.ToString().StartsWith(nameof(IntegrationKindModel.Telligence), StringComparison.Ordinal);
        }

        public static ModuleKind ConvertToModuleKind(IntegrationKindModel kind)
        {
            var name = kind.ToString();
            foreach (ModuleKind moduleKind in Enum.GetValues(typeof(ModuleKind)))
            {
                if (moduleKind != ModuleKind.Unknown && name.StartsWith(moduleKind.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return moduleKind;
                }
            }

            return ModuleKind.Unknown;
        }
    }

    public static class IntegrationKindDataContractToModelConverter
    {
        /// <summary>
        /// An extended kind is known by its name, else by its base kind.
        /// </summary>
        public static IntegrationKindModel ConvertToModel(IntegrationKindExtendedDataContract kind)
        {
            return Enum.TryParse(kind.Name, out IntegrationKindModel model) || Enum.TryParse(kind.BaseKind?.ToString(), out model) ? model : IntegrationKindModel.None;
        }
    }
}
