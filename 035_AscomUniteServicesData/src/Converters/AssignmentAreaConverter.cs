/*
 * Maps an assignment area entity to its data contract and copies editable settings from a contract
 * back onto an entity. Convert flattens related data: it takes the first organization, converts
 * the zones and reduces the teams to a flag. Populate writes only scalar settings and the
 * work-shift strategy. Both methods throw ArgumentNullException on null input.
 */
using System;
using System.Linq;

using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class AssignmentAreaConverter
    {
        public static AssignmentAreaDataContract Convert(this AssignmentArea assignmentArea)
        {
            if (assignmentArea == null)
            {
                throw new ArgumentNullException(nameof(assignmentArea));
            }

            var dataContract = new AssignmentAreaDataContract
            {
                Id = assignmentArea.Id,
                Timestamp = assignmentArea.Timestamp,
                Name = assignmentArea.Name,
                Description = assignmentArea.Description,
                MaxEscalationLevels = assignmentArea.MaxEscalationLevels,
                UsesFunctionalDeviceAddresses = assignmentArea.UsesFunctionalDeviceAddresses,
                UsesAutomaticShiftStart = assignmentArea.UsesAutomaticShiftStart,
                IsReadOnly = assignmentArea.IsReadOnly,
                IsCatchNetChanged = assignmentArea.IsCatchNetChanged,
                UnavailableIntegrationIds = assignmentArea.UnavailableIntegrationIds,
                WorkShiftStrategy = (WorkShiftStrategyDataContract)Math.Min((int)WorkShiftStrategyDataContract.Role, (int)assignmentArea.WorkShiftStrategy),
                WorkShiftStrategyV2 = (WorkShiftStrategyV2DataContract)assignmentArea.WorkShiftStrategy,
            };

            // Organizations must be non-null because Any is called on it directly; only the first
            // organization is exported, and an empty collection yields null.
            dataContract.Organization = assignmentArea.Organizations.Any()
                ? OrganizationConverter.ConvertWithoutDeviceAddress(assignmentArea.Organizations.First())
                : null;
            // Zones may be null, and then the contract's Zones is null rather than an empty list.
            dataContract.Zones = assignmentArea.Zones?.Select(z => ZoneConverter.Convert(z)).ToList();
            dataContract.ZonesVersionGuid = assignmentArea.ZonesVersionGuid;
            // True when at least one team has a kind other than Undefined; no teams, or only
            // Undefined ones, gives false.
            dataContract.HasTeams = assignmentArea.Teams.Any(t => t.Kind != Data.Models.TeamKind.Undefined);
            return dataContract;
        }

        /// <summary>
        /// Id, Timestamp, organization, zones and teams stay as they are on the target.
        /// </summary>
        public static void Populate(this AssignmentArea target, AssignmentAreaDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Name = source.Name;
            target.Description = source.Description;
            target.MaxEscalationLevels = source.MaxEscalationLevels;
            target.UsesFunctionalDeviceAddresses = source.UsesFunctionalDeviceAddresses;
            target.UsesAutomaticShiftStart = source.UsesAutomaticShiftStart;
            target.IsReadOnly = source.IsReadOnly;
            target.IsCatchNetChanged = source.IsCatchNetChanged;
            target.UnavailableIntegrationIds = source.UnavailableIntegrationIds;
            // Only the V2 field is read back, so the clamped WorkShiftStrategy value in the
            // contract has no effect here.
            target.WorkShiftStrategy = (WorkShiftStrategyEnum)source.WorkShiftStrategyV2;
        }
    }
}
