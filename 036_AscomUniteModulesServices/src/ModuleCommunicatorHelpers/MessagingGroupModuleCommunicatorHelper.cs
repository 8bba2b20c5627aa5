/*
 * Routes messaging group operations to the module communicator that matches the group's send kind:
 * broadcast, multicast or sequential. Each method switches on SendKind, converts the group or
 * member contract with the matching converter, and passes it, together with the module, to that
 * communicator. Member rules are checked before any add: broadcast groups reject both kinds of
 * member, multicast groups reject group members and some users, and sequential groups accept both.
 * A send kind that no case names falls to the default branch, so nothing is called and add methods
 * return string.Empty. The status method asks the multicast communicator for member states and
 * writes them back onto the caller's user members and the group.
 */
namespace Ascom.Unite.Modules.Services.ModuleCommunicatorHelpers
{
    using Ascom.Unite.Services.DataContracts;
    using UserDataContract = Ascom.Unite.Services.DataContracts.UserDataContract;
    using Ascom.Unite.Services.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Converters;
    using DataContracts;
    using ModuleCommunicatorInterfaces;

    /// <summary>
    /// Holds no state beyond the three communicators, and each public method chooses one of them
    /// per call from the group's SendKind.
    /// </summary>
    public class MessagingGroupModuleCommunicatorHelper : MessagingGroupModuleCommunicatorHelperBase
    {
        #region Constructor

        /// <summary>
        /// The parameterless constructor leaves all three fields null, so on such an instance only
        /// the paths that throw or return before reaching a communicator can run.
        /// </summary>
        private readonly IBroadcastMessagingGroupModuleCommunicator broadcastMessagingGroupModuleCommunicator = null;
        private readonly IMulticastMessagingGroupModuleCommunicator multicastMessagingGroupModuleCommunicator = null;
        private readonly ISequentialMessagingGroupModuleCommunicator sequentialMessagingGroupModuleCommunicator = null;
        /// <summary>
        /// For test purposes
        /// </summary>
        public MessagingGroupModuleCommunicatorHelper()
        {
        }
        /// <summary>
        /// Stores the communicators without checking them, so a null argument only shows up when a
        /// group of that send kind is dispatched.
        /// </summary>
        public MessagingGroupModuleCommunicatorHelper(
            IBroadcastMessagingGroupModuleCommunicator broadcastMessagingGroupModuleCommunicator,
            IMulticastMessagingGroupModuleCommunicator multicastMessagingGroupModuleCommunicator,
            ISequentialMessagingGroupModuleCommunicator sequentialMessagingGroupModuleCommunicator)
        {
            this.broadcastMessagingGroupModuleCommunicator = broadcastMessagingGroupModuleCommunicator;
            this.multicastMessagingGroupModuleCommunicator = multicastMessagingGroupModuleCommunicator;
            this.sequentialMessagingGroupModuleCommunicator = sequentialMessagingGroupModuleCommunicator;
        }

        #endregion

        #region Messaging groups handling

        /// <summary>
        /// Returns the id that the chosen communicator reports in the Id of its result.
        /// </summary>
        public override string AddMessagingGroup(MessagingGroupDataContract messagingGroup, ModuleDataContract module)
        {
            // Stays empty when SendKind matches no case, so callers get string.Empty instead of an
            // exception.
            string moduleMessagingGroupId = string.Empty;
            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Broadcast:
                    moduleMessagingGroupId = broadcastMessagingGroupModuleCommunicator.AddBroadcastMessagingGroup(BroadcastMessagingGroupConverter.ConvertToBroadcast(messagingGroup), module).Id;
                    break;

                case MessagingGroupSendKindDataContract.Multicast:
                    moduleMessagingGroupId = multicastMessagingGroupModuleCommunicator.AddMulticastMessagingGroup(MulticastMessagingGroupHeadConverter.ConvertToMulticast(messagingGroup), module).Id;
                    break;

                case MessagingGroupSendKindDataContract.Sequential:
                    moduleMessagingGroupId = sequentialMessagingGroupModuleCommunicator.AddSequentialMessagingGroup(SequentialMessagingGroupHeadConverter.ConvertToSequential(messagingGroup), module).Id;
                    break;

                default:
                    break;
            }
            return moduleMessagingGroupId;
        }

        /// <summary>
        /// Same dispatch as AddMessagingGroup but returns nothing, so an unknown send kind is
        /// silently ignored.
        /// </summary>
        public override void UpdateMessagingGroup(MessagingGroupDataContract messagingGroup, ModuleDataContract module)
        {
            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Broadcast:
                    this.broadcastMessagingGroupModuleCommunicator.UpdateBroadcastMessagingGroup(BroadcastMessagingGroupConverter.ConvertToBroadcast(messagingGroup), module);
                    break;

                case MessagingGroupSendKindDataContract.Multicast:
                    this.multicastMessagingGroupModuleCommunicator.UpdateMulticastMessagingGroup(MulticastMessagingGroupHeadConverter.ConvertToMulticast(messagingGroup), module);
                    break;

                case MessagingGroupSendKindDataContract.Sequential:
                    this.sequentialMessagingGroupModuleCommunicator.UpdateSequentialMessagingGroup(SequentialMessagingGroupHeadConverter.ConvertToSequential(messagingGroup), module);
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region Messaging group members involving user handling

        /// <summary>
        /// Broadcast throws instead of returning false. Multicast returns false only for a user who
        /// has at least one device address and whose main device's service is not "DECT", compared
        /// case-insensitively, so "dect" passes. Every other send kind, including Sequential,
        /// returns true.
        /// </summary>
        public override bool CheckAddMessagingGroupMemberRules(MessagingGroupDataContract messagingGroup, UserDataContract newMember)
        {
            bool userCanBeAdded = true;
            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Broadcast:
                    throw new MessagingGroupUnsupportedMemberTypeException("Broadcast groups does not support user members.");

                case MessagingGroupSendKindDataContract.Multicast:
                    // Short-circuit order matters: MainDeviceAddress is read only once
                    // DeviceAddresses is known to be non-null and non-empty, so a user with no
                    // addresses is accepted without touching it.
                    if (newMember.DeviceAddresses != null && newMember.DeviceAddresses.Any() && !newMember.MainDeviceAddress.DeviceTypeWithCategory.Category.Service.Equals("DECT", StringComparison.OrdinalIgnoreCase))
                    {
                        userCanBeAdded = false;
                    }
                    break;
            }
            return userCanBeAdded;
        }

        /// <summary>
        /// Runs the user rule check first, so broadcast throws and a rejected multicast user
        /// returns string.Empty without contacting the module.
        /// </summary>
        public override string AddMessagingGroupMember(MessagingGroupDataContract messagingGroup, UserDataContract newMember, ModuleDataContract groupModule)
        {
            string moduleMessagingGroupMemberId = string.Empty;

            if (!CheckAddMessagingGroupMemberRules(messagingGroup, newMember))
            {
                return moduleMessagingGroupMemberId;
            }

            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Multicast:
                    // No member id exists yet, so string.Empty goes into the converted member, and
                    // the caller gets the id from the result's Id.
                    moduleMessagingGroupMemberId = multicastMessagingGroupModuleCommunicator.AddMulticastMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, MulticastMessagingGroupMemberConverter.ConvertToMulticastMessagingGroupMember(newMember, string.Empty), groupModule).Id;
                    break;

                case MessagingGroupSendKindDataContract.Sequential:
                    moduleMessagingGroupMemberId = sequentialMessagingGroupModuleCommunicator.AddSequentialMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, SequentialMessagingGroupMemberConverter.ConvertToSequentialMessagingGroupMember(newMember, string.Empty, groupModule), groupModule).Id;
                    break;

                default:
                    break;
            }
            return moduleMessagingGroupMemberId;
        }

        /// <summary>
        /// Acts only for sequential groups. The existing module member id goes into the converted
        /// member so the module can tell which entry to update.
        /// </summary>
        public override void UpdateSequentialMessagingGroupMember(MessagingGroupDataContract messagingGroup, UserDataContract updatedMember, string moduleMessagingGroupMemberId, ModuleDataContract groupModule)
        {
            if (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Sequential)
            {
                var sequentialMessagingGroupMember = SequentialMessagingGroupMemberConverter.ConvertToSequentialMessagingGroupMember(updatedMember, moduleMessagingGroupMemberId, groupModule);
                sequentialMessagingGroupModuleCommunicator.UpdateSequentialMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, sequentialMessagingGroupMember, groupModule);
            }
        }

        #endregion

        #region Messaging group members involving group handling

        /// <summary>
        /// Unlike the user overload, this returns nothing and signals rejection only by throwing.
        /// Sequential and unknown kinds pass silently.
        /// </summary>
        public override void CheckAddMessagingGroupMemberRules(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract newMember)
        {
            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Broadcast:
                    throw new MessagingGroupUnsupportedMemberTypeException("Broadcast groups does not support messaging group members.");

                case MessagingGroupSendKindDataContract.Multicast:
                    throw new MessagingGroupUnsupportedMemberTypeException("Multicast groups does not support messaging group members.");

                default:
                    break;
            }
        }

        /// <summary>
        /// The rule check throws for broadcast and multicast before any module call, so only a
        /// sequential group reaches the communicator. memberModule is given to the converter along
        /// with groupModule.
        /// </summary>
        public override string AddMessagingGroupMember(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract newMember, ModuleDataContract groupModule, ModuleDataContract memberModule)
        {
            string moduleMessagingGroupMemberId = string.Empty;

            CheckAddMessagingGroupMemberRules(messagingGroup, newMember);

            if (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Sequential)
            {
                var sequentialMessagingGroupMember = SequentialMessagingGroupMemberConverter.ConvertToSequentialMessagingGroupMember(newMember, string.Empty, groupModule, memberModule);
                moduleMessagingGroupMemberId = sequentialMessagingGroupModuleCommunicator.AddSequentialMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, sequentialMessagingGroupMember, groupModule).Id;
            }
            return moduleMessagingGroupMemberId;
        }

        /// <summary>
        /// Other send kinds are ignored. Both modules are passed to the converter, and only
        /// groupModule is passed to the communicator.
        /// </summary>
        public override void UpdateSequentialMessagingGroupMember(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract updatedMember, string moduleMessagingGroupMemberId, ModuleDataContract groupModule, ModuleDataContract memberModule)
        {
            if (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Sequential)
            {
                var sequentialMessagingGroupMember = SequentialMessagingGroupMemberConverter.ConvertToSequentialMessagingGroupMember(updatedMember, moduleMessagingGroupMemberId, groupModule, memberModule);
                sequentialMessagingGroupModuleCommunicator.UpdateSequentialMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, sequentialMessagingGroupMember, groupModule);
            }
        }

        #endregion

        #region Messaging group members generic handling

        /// <summary>
        /// Group members exist only in sequential groups, so broadcast and multicast throw here
        /// too.
        /// </summary>
        public override void DeleteMessagingGroupMember(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract memberToBeDeleted, string moduleMessagingGroupMemberId, ModuleDataContract groupModule, ModuleDataContract memberModule)
        {
            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Broadcast:
                    throw new MessagingGroupUnsupportedMemberTypeException("Broadcast groups does not support messaging group members.");

                case MessagingGroupSendKindDataContract.Multicast:
                    throw new MessagingGroupUnsupportedMemberTypeException("Multicast groups does not support messaging group members.");

                case MessagingGroupSendKindDataContract.Sequential:
                    sequentialMessagingGroupModuleCommunicator.DeleteSequentialMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, SequentialMessagingGroupMemberConverter.ConvertToSequentialMessagingGroupMember(memberToBeDeleted, moduleMessagingGroupMemberId, groupModule, memberModule), groupModule);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Multicast and sequential groups both hold user members, so both are deleted through
        /// their own communicator. Broadcast throws.
        /// </summary>
        public override void DeleteMessagingGroupMember(MessagingGroupDataContract messagingGroup, UserDataContract memberToBeDeleted, string moduleMessagingGroupMemberId, ModuleDataContract groupModule)
        {
            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Broadcast:
                    throw new MessagingGroupUnsupportedMemberTypeException("Broadcast groups does not support user members.");

                case MessagingGroupSendKindDataContract.Multicast:
                    multicastMessagingGroupModuleCommunicator.DeleteMulticastMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, MulticastMessagingGroupMemberConverter.ConvertToMulticastMessagingGroupMember(memberToBeDeleted, moduleMessagingGroupMemberId), groupModule);
                    break;

                case MessagingGroupSendKindDataContract.Sequential:
                    sequentialMessagingGroupModuleCommunicator.DeleteSequentialMessagingGroupMember(messagingGroup.ModuleMessagingGroupId, SequentialMessagingGroupMemberConverter.ConvertToSequentialMessagingGroupMember(memberToBeDeleted, moduleMessagingGroupMemberId, groupModule), groupModule);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Each kind is converted with its group converter before deletion, as in add and update.
        /// </summary>
        public override void DeleteMessagingGroup(MessagingGroupDataContract messagingGroup, ModuleDataContract module)
        {
            switch (messagingGroup.SendKind)
            {
                case MessagingGroupSendKindDataContract.Broadcast:
                    broadcastMessagingGroupModuleCommunicator.DeleteBroadcastMessagingGroup(BroadcastMessagingGroupConverter.ConvertToBroadcast(messagingGroup), module);
                    break;

                case MessagingGroupSendKindDataContract.Multicast:
                    multicastMessagingGroupModuleCommunicator.DeleteMulticastMessagingGroup(MulticastMessagingGroupHeadConverter.ConvertToMulticast(messagingGroup), module);
                    break;

                case MessagingGroupSendKindDataContract.Sequential:
                    sequentialMessagingGroupModuleCommunicator.DeleteSequentialMessagingGroup(SequentialMessagingGroupHeadConverter.ConvertToSequential(messagingGroup), module);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Treats members as equal when their Id values are equal, so Distinct keeps only the first
        /// record for each Id.
        /// </summary>
        private class MulticastMessagingGroupMemberDataContractComparer : System.Collections.Generic.IEqualityComparer<Modules.Services.DataContracts.MulticastMessagingGroupMemberDataContract>
        {
            public bool Equals(DataContracts.MulticastMessagingGroupMemberDataContract x, DataContracts.MulticastMessagingGroupMemberDataContract y)
            {
                if (ReferenceEquals(x, y))
                    return true;

                if (x == null || y == null)
                    return false;

                return x.Id == y.Id;
            }

            public int GetHashCode(DataContracts.MulticastMessagingGroupMemberDataContract obj)
            {
                // Null hashes to 0, in line with Equals treating two nulls as equal through
                // ReferenceEquals.
                if (obj == null)
                    return 0;

                return obj.Id.GetHashCode();
            }
        }

        /// <summary>
        /// Throws for any non-multicast group. It updates the matched user members in place and
        /// replaces the group's MulticastMembersWithStatus, then returns the deduplicated module
        /// records. The out flag is true when any matched member is not Ok.
        /// </summary>
        public override Modules.Services.DataContracts.MulticastMessagingGroupMemberDataContract[] SetMulticastMessagingGroupMemberStatus(MessagingGroupDataContract messagingGroup, MessagingGroupMulticastUserDataContract[] multicastUserMembers, ModuleDataContract module, out bool needToCheckMulticastStatus)
        {
            // Starts as an empty array, so an empty input returns no records and leaves the group
            // with an empty member list.
            Modules.Services.DataContracts.MulticastMessagingGroupMemberDataContract[] multicastMessagingGroupMemberDataContracts = new Modules.Services.DataContracts.MulticastMessagingGroupMemberDataContract[0];
            needToCheckMulticastStatus = false;

            if (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Multicast)
            {
                List<MessagingGroupMulticastUserDataContract> userMembers = new List<MessagingGroupMulticastUserDataContract>();

                if (multicastUserMembers.Any())
                {
                    // Queries only the member ids of the given users, passes the multicast kind as
                    // an int, and collapses duplicate Ids through the comparer.
                    multicastMessagingGroupMemberDataContracts = multicastMessagingGroupModuleCommunicator.GetMulticastMessagingGroupStatus(messagingGroup.ModuleMessagingGroupId.ToString(CultureInfo.InvariantCulture), multicastUserMembers.Select(item => item.ModuleMessagingGroupMemberId).ToArray(), (int)MessagingGroupSendKindDataContract.Multicast, module).Distinct(new MulticastMessagingGroupMemberDataContractComparer()).ToArray();

                    foreach (var member in multicastMessagingGroupMemberDataContracts)
                    {
                        // SingleOrDefault throws if two input users share a member id. A record
                        // that matches no user is skipped but is still part of the returned array.
                        var userMember = multicastUserMembers.SingleOrDefault(item => item.ModuleMessagingGroupMemberId == member.Id);
                        if (userMember != null)
                        {
                            #region Determine MulticastStatusKind
                            // Status 2 maps to Ok. Any other value below 10, such as 0, 5 or a
                            // negative code, maps to Pending. Values of 10 and above map to Error.
                            // Both non-Ok outcomes set the out flag.
                            switch (member.Status)
                            {
                                case 2:
                                    userMember.MulticastStatusKind = MessagingGroupMulticastStatusKindDataContract.Ok;
                                    break;

                                default:
                                    switch (member.Status)
                                    {
                                        // Status range below 10 is considered to be Pending
                                        case var _ when member.Status < 10:
                                            needToCheckMulticastStatus = true;
                                            userMember.MulticastStatusKind = MessagingGroupMulticastStatusKindDataContract.Pending;
                                            break;

                                        default:
                                            needToCheckMulticastStatus = true;
                                            userMember.MulticastStatusKind = MessagingGroupMulticastStatusKindDataContract.Error;
                                            break;
                                    }
                                    break;
                            }
                            #endregion

                            // Keeps the raw module code next to the derived kind, so callers can
                            // still tell apart codes that map to the same kind.
                            userMember.MulticastModuleStatusId = member.Status;
                            // This is local time in 24-hour format ("HH"), so 09:00 and 21:00
                            // show as 09 and 21.
                            userMember.MulticastStatusTimestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            // Only users matched by a module record are collected.
                            userMembers.Add(userMember);
                        }
                    }
                }
                // Users that the module did not report are left out of the new list rather than
                // being marked with a status.
                messagingGroup.MulticastMembersWithStatus = userMembers.ToArray();
            }
            else
            {
                // Checked only after the branch, so the out flag has already been set to false
                // when this throws.
                throw new MessagingGroupUnsupportedMemberTypeException("Only Multicast groups support status on members.");
            }
            return multicastMessagingGroupMemberDataContracts;
        }

        #endregion
    }
}
