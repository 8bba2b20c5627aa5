using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// Assignments of one assignment area under its current workshift.
    /// </summary>
    [DataContract]
    public class AssignmentsForLocationContract
    {
        // Identifies a specific area.
        [DataMember]
        public int AssignmentAreaId { get; set; }
        // Identifies the workshift attached to the area.
        [DataMember]
        public int WorkShiftId { get; set; }
        // Identifies the workshift that is attached tot he area the first time it
        // was downloaded. This is the WorkShift id that the clients need to stamp on 
        // all Events that are commited to the db.
        [DataMember]
        public int BaseWorkShiftId { get; set; }
        [DataMember]
        public ICollection<UserAssignmentContract> Assignments { get; set; }
    }

    [DataContract]
    public class UserAssignmentContract
    {
        // The ids are given the catchnet semantics (0) where they make sense.
        [DataMember]
        public int LocationId { get; set; }
        /// <summary>
        /// Level uses the values defined in Ascom.Unite.Services.CatchNet.SubscriberState.
        /// </summary>
        [DataMember]
        public int Level { get; set; } // See Ascom.Unite.Services.CatchNet.SubscriberState.
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public int DeviceAddressId { get; set; }
        [DataMember]
        public ICollection<int> EventIds { get; set; }
        [DataMember]
        public ICollection<int> AssignmentRoleIds { get; set; }
        // If AssignmentRoleIds only contains this we have ActStatus!=RealUserId. This is 
        // The real UserId that we need to persist in EventRecord.
        [DataMember]
        public int? RealUserId { get; set; }
        // CB 2.x only. MessagingUserId is equal to UserId, not RealUserId. For CWC actStatus is not the
        // real user, but the user performning the act action on the event.
        [DataMember]
        public int? MessagingUserId { get; set; }
    }

    [DataContract]
    public class AssignmentsForOrganizationContract
    {
        [DataMember]
        public int OrganizationId { get; set; }
        [DataMember]
        public ICollection<UserAssignmentContract> Assignments { get; set; }
        /// <summary>
        /// Lighter assignment records kept apart from the full Assignments list.
        /// </summary>
        [DataMember]
        public ICollection<UserAssignmentLiteDataContract> CatchNetAssignments { get; set; }
    }

    /// <summary>
    /// Assignments grouped by location for one area, shift and device address.
    /// </summary>
    [DataContract]
    public class AssignmentAreaUserAssignmentsContract
    {
        [DataMember]
        public int AssignmentAreaId { get; set; }
        [DataMember]
        public int WorkShiftId { get; set; }
        [DataMember]
        public int DeviceAddressId { get; set; }
        [DataMember]
        public ICollection<LocationAssignmentContract> Assignments { get; set; }
        [DataMember]
        public ICollection<EventLevelContract> CatchNet { get; set; }
    }

    [DataContract]
    public class LocationAssignmentContract
    {
        [DataMember]
        public int LocationId { get; set; }
        [DataMember]
        public ICollection<EventLevelContract> EventLevels { get; set; }
    }

    [DataContract]
    public class EventLevelContract
    {
        [DataMember]
        public int EventId { get; set; }
        [DataMember]
        public int Level { get; set; }
        /// <summary>
        /// Name is spelled AssignmendRoleId; renaming it changes the serialized member name and
        /// breaks existing clients.
        /// </summary>
        [DataMember]
        public int AssignmendRoleId { get; set; }
    }

    /// <summary>
    /// Assignment roles a user holds within one organisation.
    /// </summary>
    [DataContract]
    public class AssignmentsSummaryForUserContract
    {
        [DataMember]
        public int OrganizationId { get; set; }
        [DataMember]
        public string OrganizationName { get; set; }
        [DataMember]
        public ICollection<AssignmentRoleLiteContract> AssignmentRoles { get; set; }
    }
}
