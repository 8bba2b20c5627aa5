/*
 * Turns MessagingGroup models into the data contracts sent to clients, at several levels of
 * detail, and writes the editable fields of a contract back onto a model. The minimal form carries
 * module, site and broadcast categories. The full forms add child groups, users and a member
 * count, and they convert child groups only in minimal form, so nesting never goes deeper than one
 * level. The sequential form builds a header and a flat member list for sequential groups.
 * GetMemberCount is shared by every form that reports a count. A null membership or category
 * collection becomes a null list, except in the sequential form.
 */
using System.Linq;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Services.Data.Converters
{
    public static class MessagingGroupConverter
    {
        /// <summary>
        /// Lightest form, without children, users or member count, and the only one that fills
        /// ModuleName. ModuleId falls back to 0 when Module is null. Site is converted only when
        /// both Module and its Site are present.
        /// </summary>
        public static MessagingGroupDataContract ConvertMinimal(this MessagingGroup messagingGroup)
        {
            return new MessagingGroupDataContract
            {
                Id = messagingGroup.Id,
                Timestamp = messagingGroup.Timestamp,
                ModuleId = messagingGroup.Module?.Id ?? 0,
                ModuleName = messagingGroup.Module?.Name,
                Site = messagingGroup.Module != null && messagingGroup.Module.Site != null ? messagingGroup.Module.Site.Convert() : null,
                Name = messagingGroup.Name,
                CallId = messagingGroup.CallId,
                Description = messagingGroup.Description,
                SettingGroupPriority = messagingGroup.SettingGroupPriority,
                PermitDiversion = messagingGroup.PermitDiversion,
                SendKind = (MessagingGroupSendKindDataContract)messagingGroup.SendKind,
                MulticastMessagingGroupNumber = messagingGroup.MulticastMessagingGroupNumber,
                NeedToCheckMulticastStatus = messagingGroup.NeedToCheckMulticastStatus,
                ModuleMessagingGroupId = messagingGroup.ModuleMessagingGroupId,
                BroadcastCategories = messagingGroup.BroadcastCategories != null
                    ? messagingGroup.BroadcastCategories.ToList().Select(item => item.Convert()).ToList()
                    : null
            };
        }

        /// <summary>
        /// Reuses ConvertMinimal and adds only the count, so each child listed by
        /// ConvertWithChildrenMemberCount shows its own size without loading that child's members.
        /// </summary>
        public static MessagingGroupDataContract ConvertMinimalWithMemberCount(this MessagingGroup messagingGroup)
        {
            var dataContract = messagingGroup.ConvertMinimal();
            dataContract.MemberCountInGroup = GetMemberCount(messagingGroup);
            return dataContract;
        }

        /// <summary>
        /// Each child comes from the relation's MessagingGroupMember in minimal form, which stops
        /// recursion at one level. Users are converted with User.Convert, and no entry is skipped.
        /// </summary>
        public static MessagingGroupDataContract Convert(this MessagingGroup messagingGroup)
        {
            return new MessagingGroupDataContract
            {
                Id = messagingGroup.Id,
                Timestamp = messagingGroup.Timestamp,
                ModuleId = messagingGroup.Module?.Id ?? 0,
                Site = messagingGroup.Module != null && messagingGroup.Module.Site != null ? messagingGroup.Module.Site.Convert() : null,
                Name = messagingGroup.Name,
                CallId = messagingGroup.CallId,
                Description = messagingGroup.Description,
                SettingGroupPriority = messagingGroup.SettingGroupPriority,
                PermitDiversion = messagingGroup.PermitDiversion,
                SendKind = (MessagingGroupSendKindDataContract)messagingGroup.SendKind,
                MulticastMessagingGroupNumber = messagingGroup.MulticastMessagingGroupNumber,
                NeedToCheckMulticastStatus = messagingGroup.NeedToCheckMulticastStatus,
                ModuleMessagingGroupId = messagingGroup.ModuleMessagingGroupId,
                MessagingGroupChildren = messagingGroup.RelatedMessagingGroups != null
                    ? messagingGroup.RelatedMessagingGroups.ToList().Select(item => item.MessagingGroupMember.ConvertMinimal()).ToList()
                    : null,
                Users = messagingGroup.MessagingGroupUsers != null
                    ? messagingGroup.MessagingGroupUsers.ToList().Select(item => item.User.Convert()).ToList()
                    : null,
                BroadcastCategories = messagingGroup.BroadcastCategories != null
                    ? messagingGroup.BroadcastCategories.ToList().Select(item => item.Convert()).ToList()
                    : null,
                MemberCountInGroup = GetMemberCount(messagingGroup)
            };
        }


        /// <summary>
        /// Differs from Convert in two ways: children carry their own member counts, and user
        /// entries whose User is null are dropped. The remaining users are converted with
        /// ConvertWithoutImage.
        /// </summary>
        public static MessagingGroupDataContract ConvertWithChildrenMemberCount(this MessagingGroup messagingGroup)
        {
            return new MessagingGroupDataContract
            {
                Id = messagingGroup.Id,
                Timestamp = messagingGroup.Timestamp,
                ModuleId = messagingGroup.Module?.Id ?? 0,
                Site = messagingGroup.Module != null && messagingGroup.Module.Site != null ? messagingGroup.Module.Site.Convert() : null,
                Name = messagingGroup.Name,
                CallId = messagingGroup.CallId,
                Description = messagingGroup.Description,
                SettingGroupPriority = messagingGroup.SettingGroupPriority,
                PermitDiversion = messagingGroup.PermitDiversion,
                SendKind = (MessagingGroupSendKindDataContract)messagingGroup.SendKind,
                MulticastMessagingGroupNumber = messagingGroup.MulticastMessagingGroupNumber,
                NeedToCheckMulticastStatus = messagingGroup.NeedToCheckMulticastStatus,
                ModuleMessagingGroupId = messagingGroup.ModuleMessagingGroupId,
                MessagingGroupChildren = messagingGroup.RelatedMessagingGroups != null
                    ? messagingGroup.RelatedMessagingGroups.ToList()
                        .Select(item => item.MessagingGroupMember.ConvertMinimalWithMemberCount()).ToList()
                    : null,
                Users = messagingGroup.MessagingGroupUsers != null
                    ? messagingGroup.MessagingGroupUsers
                        .ToList()
                        .Where(item => item.User != null)
                        .Select(item => item.User.ConvertWithoutImage())
                        .ToList()
                    : null,
                BroadcastCategories = messagingGroup.BroadcastCategories != null
                    ? messagingGroup.BroadcastCategories.ToList().Select(item => item.Convert()).ToList()
                    : null,
                MemberCountInGroup = GetMemberCount(messagingGroup)
            };
        }

        /// <summary>
        /// Needs MessagingGroupUsers, RelatedMessagingGroups and each user's DeviceAddresses to be
        /// non-null, because none of them is checked here. Users come first in Content and related
        /// groups follow, each in collection order.
        /// </summary>
        public static SequentialMessagingGroupCompleteDataContract ConvertToSequentialMessagingGroupComplete(
            this MessagingGroup group)
        {
            var contract = new SequentialMessagingGroupCompleteDataContract
            {
                Header = group.ConvertToSequentialMessagingGroupHead()
            };

            // A user is included only if it has a module member id, a CallId and at least one main
            // device address. For example, a user with a CallId but no main device address is left
            // out.
            var members =
                group.MessagingGroupUsers
                    .Where(u =>
                            u.ModuleMessagingGroupMemberId != null && u.User.CallId != null &&
                            u.User.DeviceAddresses.Any(device => device.IsUserMainDeviceAddress))
                    .Select(u => u.ConvertToSequentialMessagingGroupMember(group.Module))
                    .ToList();
            // A related group is added only when it has both a module member id and a CallId on
            // the member group.
            members.AddRange(group.RelatedMessagingGroups
                .Where(g => g.ModuleMessagingGroupMemberId != null && g.MessagingGroupMember.CallId != null)
                .Select(g => g.ConvertToSequentialMessagingGroupMember(group.Module)));

            contract.Content = members.ToArray();
            return contract;
        }

        /// <summary>
        /// The header's Id is the module-side ModuleMessagingGroupId rather than the local Id, and
        /// its Description is filled from the group's Name.
        /// </summary>
        static SequentialMessagingGroupHeadDataContract ConvertToSequentialMessagingGroupHead(
            this MessagingGroup group)
        {
            return new SequentialMessagingGroupHeadDataContract
            {
                Id = group.ModuleMessagingGroupId,
                CallId = group.CallId,
                Description = group.Name,
                PermitDiversion = group.PermitDiversion,
            };
        }

        /// <summary>
        /// Copies only these seven editable fields. Id, Timestamp, Module, SendKind,
        /// ModuleMessagingGroupId, users, child groups and broadcast categories on the model stay
        /// unchanged.
        /// </summary>
        public static void Populate(this MessagingGroup messagingGroup, MessagingGroupDataContract dataContract)
        {
            messagingGroup.Name = dataContract.Name;
            messagingGroup.CallId = dataContract.CallId;
            messagingGroup.Description = dataContract.Description;
            messagingGroup.SettingGroupPriority = dataContract.SettingGroupPriority;
            messagingGroup.PermitDiversion = dataContract.PermitDiversion;
            messagingGroup.NeedToCheckMulticastStatus = dataContract.NeedToCheckMulticastStatus;
            messagingGroup.MulticastMessagingGroupNumber = dataContract.MulticastMessagingGroupNumber;
        }

        /// <summary>
        /// Counts direct members only: users plus related groups, with a null collection counted as
        /// zero. For example, 3 users and 2 child groups give 5, and each child group counts as one
        /// no matter how many members it has.
        /// </summary>
        private static int GetMemberCount(MessagingGroup messagingGroup)
        {
            int size;
            // ParallelPaging groups always return -1, whatever their membership.
            if (messagingGroup.SendKind == MessagingGroupSendKind.ParallelPaging)
                size = -1;
            else
                size = (messagingGroup.MessagingGroupUsers != null ? messagingGroup.MessagingGroupUsers.Count : 0) +
                       (messagingGroup.RelatedMessagingGroups != null ? messagingGroup.RelatedMessagingGroups.Count : 0);
            return size;
        }
    }
}
