/*
 * Converts assignment roles between service data contracts and presentation models, partly by hand
 * and partly through AutoMapper, and wraps roles in a group as member-or-candidate entries for a
 * messaging group. The hand-written Convert pair copies each field, passes the role type to
 * AssignmentRoleTypeEnumConverter and passes each event level to EventLevelConverter. The two
 * ConvertToMessagingGroupMemberOrCandidate overloads share FixOrganizations, which fills the group
 * organization text and raises the change notification before the entry's GUI flags are set.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class AssignmentRoleConverter
    {
        /// <summary>
        /// dataContract is dereferenced without a null check, so a null argument throws
        /// NullReferenceException; a null EventLevels list becomes an empty list rather than null.
        /// </summary>
        public static AssignmentRoleModel Convert(this AssignmentRoleDataContract dataContract)
        {
            return new AssignmentRoleModel
            {
                Id = dataContract.Id,
                Timestamp = dataContract.Timestamp,
                AssignmentAreaId = dataContract.AssignmentAreaId,
                AssignmentRoleType = AssignmentRoleTypeEnumConverter.Convert(dataContract.AssignmentRoleType),
                SortOrder = dataContract.SortOrder,
                EventLevels = dataContract.EventLevels == null ?
                                    new List<EventLevelModel>()
                                    : dataContract.EventLevels
                                    .Select(eL => EventLevelConverter.Convert(eL)).ToList(),
                UserRole_Id = dataContract.UserRoleId,
                Name = dataContract.Name,
                AllowRoleChat = dataContract.AllowRoleChat,
                VoiceNumber = dataContract.VoiceNumber,
                Mandatory = dataContract.Mandatory,
                IsSystemStatusNotificationReceiver = dataContract.IsSystemStatusNotificationReceiver,
                IsShiftStatusNotificationReceiver = dataContract.IsShiftStatusNotificationReceiver,
                MaxNoOfAssignees = dataContract.MaxNoOfAssignees
            };
        }

        /// <summary>
        /// Uses the same field set as the reverse Convert, writing UserRole_Id to UserRoleId; null
        /// EventLevels on the model become an empty list.
        /// </summary>
        public static AssignmentRoleDataContract Convert(this AssignmentRoleModel model)
        {
            return new AssignmentRoleDataContract
            {
                Id = model.Id,
                Timestamp = model.Timestamp,
                AssignmentAreaId = model.AssignmentAreaId,
                AssignmentRoleType = AssignmentRoleTypeEnumConverter.Convert(model.AssignmentRoleType),
                Mandatory = model.Mandatory,
                EventLevels = model.EventLevels?.Select(eL => EventLevelConverter.Convert(eL))
                                ?? new List<EventLevelDataContract>(),
                SortOrder = model.SortOrder,
                UserRoleId = model.UserRole_Id,
                VoiceNumber = model.VoiceNumber,
                Name = model.Name,
                AllowRoleChat = model.AllowRoleChat,
                IsSystemStatusNotificationReceiver = model.IsSystemStatusNotificationReceiver,
                IsShiftStatusNotificationReceiver = model.IsShiftStatusNotificationReceiver,
                MaxNoOfAssignees = model.MaxNoOfAssignees,
            };
        }

        public static void Populate(this AssignmentRoleModel from, AssignmentRoleModel to)
        {
            to.Id = from.Id;
            to.Timestamp = from.Timestamp;
            to.AssignmentAreaId = from.AssignmentAreaId;
            to.AssignmentRoleType = from.AssignmentRoleType;
            to.SortOrder = from.SortOrder;
            to.Mandatory = from.Mandatory;
            // Event levels are not copied: the target gets a new empty list and loses whatever it
            // held, while the other fields listed here are copied straight from the source.
            to.EventLevels = new List<EventLevelModel>();
            to.Name = from.Name;
            to.AllowRoleChat = from.AllowRoleChat;
            to.VoiceNumber = from.VoiceNumber;
            to.UserRole_Id = from.UserRole_Id;
            to.IsSystemStatusNotificationReceiver = from.IsSystemStatusNotificationReceiver;
            to.IsShiftStatusNotificationReceiver = from.IsShiftStatusNotificationReceiver;
            to.MaxNoOfAssignees = from.MaxNoOfAssignees;
        }

        /// <summary>
        /// Both in-group Convert overloads name the source and destination types explicitly for
        /// AutoMapper.
        /// </summary>
        public static AssignmentRoleInGroupModel Convert(this AssignmentRoleInGroupDataContract dataContract) => Mapper.Map<AssignmentRoleInGroupDataContract, AssignmentRoleInGroupModel>(dataContract);

        public static AssignmentRoleInGroupDataContract Convert(this AssignmentRoleInGroupModel model) => Mapper.Map<AssignmentRoleInGroupModel, AssignmentRoleInGroupDataContract>(model);

        public static MessagingGroupMemberOrCandidateModel ConvertToMessagingGroupMemberOrCandidate(
            this AssignmentRoleInGroupDataContract dataContract, int parentMessagingGroupId)
        {
            var result = new MessagingGroupMemberOrCandidateModel()
            {
                AssignmentRole = Mapper.Map<AssignmentRoleInGroupModel>(dataContract),
            };

            if (result.AssignmentRole != null)
            {
                // Membership is read from the data contract's MessagingGroups, not from the mapped
                // model. With groups 3 and 7 and parentMessagingGroupId 7 it is true; a null list
                // gives false, and a null mapped role leaves IsMember at its default.
                result.IsMember = dataContract.MessagingGroups?.Any(item => item.Id == parentMessagingGroupId) ?? false;
            }

            FixOrganizations(result);

            result.IsEnabledInGui = true;
            result.IsSelectable = true;
            return result;
        }

        public static MessagingGroupMemberOrCandidateModel ConvertToMessagingGroupMemberOrCandidate(
            this AssignmentRoleInGroupModel model, int parentMessagingGroupId)
        {
            // The entry holds the caller's model itself, not a copy, so later edits through
            // result.AssignmentRole change that model.
            var result = new MessagingGroupMemberOrCandidateModel()
            {
                AssignmentRole = model,
            };

            if (result.AssignmentRole != null)
            {
                result.IsMember = model.MessagingGroups?.Any(item => item.Id == parentMessagingGroupId) ?? false;
            }

            FixOrganizations(result);

            result.IsEnabledInGui = true;
            result.IsSelectable = true;
            return result;
        }

        /// <summary>
        /// Copies the role's OrganizationName into GroupOrganizations when a role exists, and calls
        /// RaiseUnifiedPropertiesChanged in every case, including a null role.
        /// </summary>
        static void FixOrganizations(MessagingGroupMemberOrCandidateModel result)
        {
            if (result.AssignmentRole != null)
            {
                result.GroupOrganizations = result.AssignmentRole.OrganizationName;
            }

            result.RaiseUnifiedPropertiesChanged();
        }
    }
}
