namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using AutoMapper;

    /// <summary>
    /// Converts platform locations and source location types for the location mapping view.
    /// </summary>
    public static class LocationMappingConverter
    {
        public static LocationUiMappingModel Convert(LocationModel model, int organizationId)
        {
            var result = new LocationUiMappingModel
            {
                Id = model.Id,
                Name = model.Name,
                OrganizationId = organizationId
            };
            result.Locations.AddRange(model.Locations.Select(item => Convert(item, organizationId)));
            result.Locations.ForEach(item => item.Parent = result);
            return result;
        }

        public static SourceLocationTypeModel Convert(SourceLocationTypeDataContract type)
        {
            return Enum.TryParse(type.ToString(), out SourceLocationTypeModel model) ? model : SourceLocationTypeModel.None;
        }

        public static TelligenceDeptMappingModel ConvertToMappingModel(RelationalMapDataContract map)
        {
            return TelligenceMapConverter.Convert(map);
        }
    }
}
