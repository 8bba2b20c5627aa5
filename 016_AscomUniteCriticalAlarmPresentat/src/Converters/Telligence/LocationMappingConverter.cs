/*
 * Builds the location tree for the location mapping view from platform locations. It also
 * translates platform location kinds and source location types into the view's location type enum,
 * and hands relational maps on to TelligenceMapConverter.
 */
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
            // Every node in the tree gets the organizationId given at the root.
            var result = new LocationUiMappingModel
            {
                Id = model.Id,
                Name = model.Name,
                OrganizationId = organizationId,
                PrimaryOrganization = model.PrimaryOrganization,
                CurrentOrganization = model.CurrentOrganization,
                Type = Convert(model.Kind)
            };
            // Recurses into the child locations. model.Locations must not be null, and
            // result.Locations must already exist, since children are added to it.
            result.Locations.AddRange(model.Locations.Select(item => Convert(item, organizationId)));
            // Parent is set after the children are built and points each direct child at this
            // node; deeper levels were wired by their own calls.
            result.Locations.ForEach(item => item.Parent = result);
            return result;
        }

        /// <summary>A duty area is the assignment area; the other kinds go by name.</summary>
        public static SourceLocationTypeModel Convert(LocationKindModel kind)
        {
            // Apart from the duty area, matching is by exact, case-sensitive enum name: a kind
            // named Room becomes Room only if the source type enum declares Room; an unmatched
            // name gives None.
            return kind == LocationKindModel.DutyArea ? SourceLocationTypeModel.AssignmentArea
                : Enum.TryParse(kind.ToString(), out SourceLocationTypeModel model) ? model : SourceLocationTypeModel.None;
        }

        public static SourceLocationTypeModel Convert(SourceLocationTypeDataContract type)
        {
            // Uses the same name match for the service's type, with no special case.
            return Enum.TryParse(type.ToString(), out SourceLocationTypeModel model) ? model : SourceLocationTypeModel.None;
        }

        public static TelligenceDeptMappingModel ConvertToMappingModel(RelationalMapDataContract map)
        {
            // A null map gives null.
            return TelligenceMapConverter.Convert(map);
        }
    }
}
