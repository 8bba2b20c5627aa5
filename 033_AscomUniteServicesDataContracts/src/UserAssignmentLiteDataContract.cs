/*
 * Defines a flattened, id-only form of a user assignment and a comparer that decides when two such
 * records describe the same assignment. The comparer checks eleven fields. It ignores Id, TeamId,
 * EventKind, UserIsHidden, RealUserId, MessagingUserId, DeviceShareKind and ShiftOverlapItem, so
 * two records that differ only there count as equal in Distinct, HashSet or dictionary lookups
 * that use it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class UserAssignmentLiteDataContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int TeamId { get; set; }

        [DataMember]
        public TeamKindDataContract TeamKind { get; set; }

        [DataMember]
        public int DeviceAddressId { get; set; }

        [DataMember]
        public int EventId { get; set; }

        [DataMember]
        public Guid EventKind { get; set; }

        [DataMember]
        public int WorkShiftId { get; set; }

        /// <summary>
        /// Null means no badge; the comparer keeps null apart from every value, but hashes null the
        /// same as a badge id of 0.
        /// </summary>
        [DataMember]
        public int? RtlsBadgeId { get; set; }

        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public bool IsOverride { get; set; }

        [DataMember]
        public int OwnerId { get; set; }

        [DataMember]
        public int AssignmentRoleId { get; set; }

        [DataMember]
        public bool? UserIsHidden { get; set; }

        [DataMember]
        public int? RealUserId { get; set; }

        [DataMember]
        public int? MessagingUserId { get; set; }

        [DataMember]
        public DeviceShareKindDataContract? DeviceShareKind { get; set; }

        [DataMember]
        public bool ShiftOverlapItem { get; set; }
    }

    public class UserAssignmentLiteEqualityComparer : IEqualityComparer<UserAssignmentLiteDataContract>
    {
        /// <summary>
        /// All eleven fields must match; RtlsBadgeId compares as a lifted nullable, so two nulls
        /// match and null never matches a value. A field added here must also be folded into
        /// GetHashCode, or equal records could hash differently.
        /// </summary>
        public bool Equals(UserAssignmentLiteDataContract x, UserAssignmentLiteDataContract y) =>
            x.DeviceAddressId == y.DeviceAddressId &&
            x.EventId == y.EventId &&
            x.IsOverride == y.IsOverride &&
            x.Level == y.Level &&
            x.LocationId == y.LocationId &&
            x.OwnerId == y.OwnerId &&
            x.RtlsBadgeId == y.RtlsBadgeId &&
            x.UserId == y.UserId &&
            x.WorkShiftId == y.WorkShiftId &&
            x.AssignmentRoleId == y.AssignmentRoleId &&
            x.TeamKind == y.TeamKind;

        /// <summary>
        /// Folds the same eleven fields in the same order, starting from 17 * 23 = 391 and
        /// multiplying by 23 before adding each next field; unchecked makes overflow wrap instead
        /// of throwing. With DeviceAddressId 5 and EventId 2 the running value is 391 + 5 = 396,
        /// then 396 * 23 + 2 = 9110.
        /// </summary>
        public int GetHashCode(UserAssignmentLiteDataContract obj) => unchecked(
            ((((((((((17 * 23 +
            obj.DeviceAddressId.GetHashCode()) * 23 +
            obj.EventId.GetHashCode()) * 23 +
            obj.IsOverride.GetHashCode()) * 23 +
            obj.Level.GetHashCode()) * 23 +
            obj.LocationId.GetHashCode()) * 23 +
            obj.OwnerId.GetHashCode()) * 23 +
            (obj.RtlsBadgeId.HasValue ? obj.RtlsBadgeId.GetValueOrDefault().GetHashCode() : 0)) * 23 +
            obj.UserId.GetHashCode()) * 23 +
            obj.WorkShiftId.GetHashCode()) * 23 +
            obj.AssignmentRoleId.GetHashCode()) * 23 +
            obj.TeamKind.GetHashCode());
    }
}
