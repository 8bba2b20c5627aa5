/*
 * protobuf-net contracts for assignment data stored as binary blobs. One contract is a flat list
 * of user assignment items. The other is an activated-assignments blob that groups location-keyed
 * user assignments and work-shift assignments into base, dynamic, static and pushed sets.
 * Work-shift items nest their team-role combinations. protobuf-net matches fields by ProtoMember
 * tag, not by name, so a renamed property still reads old blobs, and a new member needs a tag not
 * yet used in its class.
 */
using System;
using System.Collections.Generic;
using Ascom.Unite.Services.DataContracts;
using ProtoBuf;

namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// protobuf-net contracts of the user assignment blobs (ProtobufSerializationHelper); the
    /// ProtoMember numbers are wire tags and must not change.
    /// </summary>
    [ProtoContract]
    public class UserAssignmentBlob
    {
        /// <summary>
        /// protobuf-net writes nothing for an empty list, so a blob read back can have Items null
        /// rather than empty.
        /// </summary>
        [ProtoMember(1)]
        public List<UserAssignmentBlobItem> Items { get; set; }
    }

    [ProtoContract]
    public class UserAssignmentBlobItem
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public int EventId { get; set; }

        [ProtoMember(3)]
        public int DeviceAddressId { get; set; }

        [ProtoMember(4)]
        public int Level { get; set; }

        [ProtoMember(5)]
        public bool IsOverride { get; set; }

        [ProtoMember(6)]
        public int TeamId { get; set; }

        /// <summary>
        /// An enum member: protobuf-net writes its underlying integer, so changing the enum's
        /// numeric values changes how stored blobs are read.
        /// </summary>
        [ProtoMember(7)]
        public TeamKindDataContract TeamKind { get; set; }

        [ProtoMember(8)]
        public int UserId { get; set; }

        [ProtoMember(9)]
        public int WorkShiftId { get; set; }

        [ProtoMember(10)]
        public int AssignmentRoleId { get; set; }

        [ProtoMember(11)]
        public int OwnerId { get; set; }
    }

    /// <summary>
    /// One activation snapshot in the grouping of ShiftActivationLiteDataContract. User assignments
    /// are wrapped per location, and the pushed set has no work-shift list.
    /// </summary>
    [ProtoContract]
    public class ActivatedAssignmentsBlob
    {
        [ProtoMember(1)]
        public List<LocationUserAssignmentsBlobItem> BaseLocationUserAssignmentsBlobItems { get; set; }

        [ProtoMember(2)]
        public List<WorkShiftAssignmentBlobItem> BaseWorkShiftAssignmentBlobItems { get; set; }

        [ProtoMember(3)]
        public List<LocationUserAssignmentsBlobItem> DynamicLocationUserAssignmentsBlobItems { get; set; }

        [ProtoMember(4)]
        public List<WorkShiftAssignmentBlobItem> DynamicWorkShiftAssignmentBlobItems { get; set; }

        [ProtoMember(5)]
        public List<LocationUserAssignmentsBlobItem> StaticLocationUserAssignmentsBlobItems { get; set; }

        [ProtoMember(6)]
        public List<WorkShiftAssignmentBlobItem> StaticWorkShiftAssignmentBlobItems { get; set; }

        [ProtoMember(7)]
        public List<LocationUserAssignmentsBlobItem> PushedLocationUserAssignmentsBlobItems { get; set; }
    }

    /// <summary>
    /// Groups the user assignment items of one location under its LocationId.
    /// </summary>
    [ProtoContract]
    public class LocationUserAssignmentsBlobItem
    {
        [ProtoMember(1)]
        public int LocationId { get; set; }

        [ProtoMember(2)]
        public List<UserAssignmentBlobItem> UserAssignmentBlobItems { get; set; }
    }

    [ProtoContract]
    public class WorkShiftAssignmentBlobItem
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public int WorkShiftId { get; set; }

        [ProtoMember(3)]
        public int DeviceAddressId { get; set; }

        [ProtoMember(4)]
        public int UserId { get; set; }

        [ProtoMember(5)]
        public int TeamId { get; set; }

        [ProtoMember(6)]
        public int OwnerId { get; set; }

        [ProtoMember(7)]
        public bool UserIsHidden { get; set; }

        /// <summary>
        /// Nullable: protobuf-net writes a value only when one is present, so null and 0 stay
        /// distinct after a round trip.
        /// </summary>
        [ProtoMember(8)]
        public int? RealUserId { get; set; }

        [ProtoMember(9)]
        public int? MessagingUserId { get; set; }

        [ProtoMember(10)]
        public int? DeviceShareKind { get; set; }

        [ProtoMember(11)]
        public List<TeamRoleCombinationBlobItem> TeamRoleCombinationBlobItems { get; set; }
    }

    [ProtoContract]
    public class TeamRoleCombinationBlobItem
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public int TeamId { get; set; }

        /// <summary>
        /// Nullable, so a combination can name a team without a role.
        /// </summary>
        [ProtoMember(3)]
        public int? RoleId { get; set; }
    }
}
