namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using AutoMapper;

    /// <summary>
    /// Gives the relational-map owner name and the module kind that belong to an integration kind.
    /// </summary>
    public static class IntegrationKindDataContractConverter
    {
        /// <summary>
        /// The first declared name of the kind: the enum holds other parts' names as aliases, and
        /// ToString may give any of them.
        /// </summary>
        public static string Name(IntegrationKindModel kind)
        {
            return typeof(IntegrationKindModel).GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(field => (IntegrationKindModel)field.GetValue(null) == kind)?.Name ?? kind.ToString();
        }

        /// <summary>
        /// The owner under which the server keeps the maps of a nurse-call kind (TELLIGENCE, TELECAREINTEGRATED, EZCARE).
        /// </summary>
        public static string ConvertToOwnerName(IntegrationKindModel kind)
        {
            return Name(kind).ToUpperInvariant();
        }

        /// <summary>
        /// The nurse-call kinds whose maps the server keeps.
        /// </summary>
        public static bool IsIntegratedNurseCall(IntegrationKindModel kind)
        {
            return kind == IntegrationKindModel.Telligence || kind == IntegrationKindModel.TeleCareIntegrated || kind == IntegrationKindModel.EzCare;
        }

        /// <summary>
        /// The module that carries a nurse-call kind, as the server pairs them (TelligenceConnect,
        /// SourceTelecareIntegrated, EzCare); no module carries the other kinds.
        /// </summary>
        public static ModuleKind ConvertToModuleKind(IntegrationKindModel kind)
        {
            return kind == IntegrationKindModel.Telligence ? ModuleKind.Telligence
                : kind == IntegrationKindModel.TeleCareIntegrated ? ModuleKind.TeleCare
                : kind == IntegrationKindModel.EzCare ? ModuleKind.EZCare : ModuleKind.Unknown;
        }
    }

    public static class IntegrationKindDataContractToModelConverter
    {
        /// <summary>
        /// An extended kind is known by its name, else by its base kind.
        /// </summary>
        public static IntegrationKindModel ConvertToModel(IntegrationKindExtendedDataContract kind)
        {
            // CustomEventAPI has no base kind; names are matched whatever their case (Xprezznet).
            return kind.Id == KnownIntegrationKinds.CustomEventAPI.Id ? IntegrationKindModel.CustomEventAPIIntegration
                : Enum.TryParse(kind.Name, true, out IntegrationKindModel model) || Enum.TryParse(kind.BaseKind?.ToString(), out model) ? model : IntegrationKindModel.None;
        }
    }
}
