/*
 * Moves work shift data between the entity and three contract shapes of decreasing size: full,
 * lite and small. Convert nests the converted assignment area and template item, while ConvertLite
 * and ConvertSmall carry ids instead. ConvertSmall also reaches through the assignment area to get
 * an organization id. The two Populate overloads write the same editable fields from the full or
 * lite contract and normalize Start on the way in. Every method here rejects null arguments with
 * ArgumentNullException.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class WorkShiftConverter
    {
        /// <summary>
        /// Writes only the editable fields; Id, Timestamp, assignment area, template item,
        /// WorkShiftKind and IsBase stay as they are.
        /// </summary>
        public static void Populate(this WorkShift target,
                                    WorkShiftDataContract source)
        {
            // Source is checked first, so when both arguments are null the exception names source.
            // Target needs its own check because an extension method can be called on a null
            // reference.
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Name = source.Name;
            // Rebuilds Start from its date plus whole hours, minutes and seconds, which drops the
            // fractional second: 08:30:15.750 becomes 08:30:15.000 on the same day. Date and the
            // Add calls keep the value's Kind.
            target.Start = source.Start.Date
                                 .AddHours(source.Start.Hour)
                                 .AddMinutes(source.Start.Minute)
                                 .AddSeconds(source.Start.Second);
            target.IsActive = source.IsActive;
            target.IsChanged = source.IsChanged;
            target.UserAssignmentsVersion = source.UserAssignmentsVersion;
            target.UnavailableIntegrationIds = source.UnavailableIntegrationIds;
        }

        /// <summary>
        /// Same steps as the overload above, applied to the lite contract.
        /// </summary>
        public static void Populate(this WorkShift target,
                                    WorkShiftLiteDataContract source)
        {
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Name = source.Name;
            target.Start = source.Start.Date
                                 .AddHours(source.Start.Hour)
                                 .AddMinutes(source.Start.Minute)
                                 .AddSeconds(source.Start.Second);
            target.IsActive = source.IsActive;
            target.IsChanged = source.IsChanged;
            target.UserAssignmentsVersion = source.UserAssignmentsVersion;
            target.UnavailableIntegrationIds = source.UnavailableIntegrationIds;
        }

        /// <summary>
        /// Start is copied unchanged here, so any sub-second part stored on the entity reaches the
        /// contract. A null assignment area or template item becomes null in the contract instead
        /// of throwing.
        /// </summary>
        public static WorkShiftDataContract Convert(this WorkShift workShift)
        {
            if (workShift == null)
            {
                throw new ArgumentNullException(nameof(workShift));
            }

            return new WorkShiftDataContract
            {
                Id = workShift.Id,
                Timestamp = workShift.Timestamp,
                AssignmentArea = workShift.AssignmentArea != null
                    ? workShift.AssignmentArea.Convert()
                    : null,
                Name = workShift.Name,
                Start = workShift.Start,
                IsActive = workShift.IsActive,
                IsChanged = workShift.IsChanged,
                UserAssignmentsVersion = workShift.UserAssignmentsVersion,
                WorkShiftTemplateItem = workShift.WorkShiftTemplateItem != null
                    ? workShift.WorkShiftTemplateItem.Convert()
                    : null,
                WorkShiftKind = (WorkShiftKindDataContract)workShift.WorkShiftKind,
                UnavailableIntegrationIds = workShift.UnavailableIntegrationIds,
                IsBase = workShift.IsBase,
            };
        }

        /// <summary>
        /// Reads the AssignmentArea_Id scalar rather than the navigation, so it does not fail when
        /// AssignmentArea itself is null.
        /// </summary>
        public static WorkShiftLiteDataContract ConvertLite(this WorkShift workShift)
        {
            if (workShift == null)
            {
                throw new ArgumentNullException(nameof(workShift));
            }

            return new WorkShiftLiteDataContract
            {
                Id = workShift.Id,
                Timestamp = workShift.Timestamp,
                Name = workShift.Name,
                Start = workShift.Start,
                IsActive = workShift.IsActive,
                IsChanged = workShift.IsChanged,
                UserAssignmentsVersion = workShift.UserAssignmentsVersion,
                WorkShiftKind = (WorkShiftKindDataContract)workShift.WorkShiftKind,
                UnavailableIntegrationIds = workShift.UnavailableIntegrationIds,
                AssignmentAreaId = workShift.AssignmentArea_Id,
                IsBase = workShift.IsBase,
            };
        }

        public static WorkShiftSmallDataContract ConvertSmall(this WorkShift workShift)
        {
            if (workShift == null)
            {
                throw new ArgumentNullException(nameof(workShift));
            }

            return new WorkShiftSmallDataContract
            {
                Id = workShift.Id,
                Timestamp = workShift.Timestamp,
                Name = workShift.Name,
                Start = workShift.Start,
                IsActive = workShift.IsActive,
                IsChanged = workShift.IsChanged,
                UserAssignmentsVersion = workShift.UserAssignmentsVersion,
                WorkShiftKind = (WorkShiftKindDataContract)workShift.WorkShiftKind,
                UnavailableIntegrationIds = workShift.UnavailableIntegrationIds,
                AssignmentAreaId = workShift.AssignmentArea_Id,
                OrganizationId = workShift.AssignmentArea.Organizations.First().Id,
                IsBase = workShift.IsBase,
            };
        }
    }
}
