using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts.CombinedAssignments
{
    /// <summary>
    /// This data contract can be used by a Api-Consumer to set-up the assignments for a specific date or for a specific shift.
    /// All assignments will be done in one step and more expensive checks can be avoided because of such a bulk set-up.
    /// All Location and Unit Assignments are exclusively from one another. Look out for the plausibysation of your data, because
    /// this style of assignment data handling - which is only designed for bulk set-up - won't do a sanity check automatically.
    /// </summary>
    [DataContract]
    public class AssignmentsDataContract
    {
        /// <summary>
        /// Tells the reason for removing all shift assignments before the the new assignments given with this data contract are applied.
        /// </summary>
        [DataContract]
        public enum DeleteShiftAssignmentsEnum
        {
            /// <summary>
            /// Values are part of the wire contract, so the numbers must stay as they are.
            /// </summary>
            [EnumMember]
            DeleteNone = 0,
            [EnumMember]
            DeleteUnused = 1,
            [EnumMember]
            DeleteUnusedMatching = 2
        }

        /// <summary>
        /// The ExternalId of the Organization to which this shift belongs to and where the shift assignments shall be applied.
        /// </summary>
        [DataMember]
        public string OrganizationExternalId { get; set; }

        /// <summary>
        /// The Id of the Organization to which this shift belongs to and where the shift assignments shall be applied.
        /// </summary>
        [DataMember]
        public int? OrganizationId { get; set; }

        /// <summary>
        /// The Id of the shift to which the shift assignments shall be applied.
        /// </summary>
        [DataMember]
        public int? ShiftId { get; set; }

        /// <summary>
        /// The name of the shift to which the shift assignments shall be applied.
        /// This member is optional and if filled in addition to the ShiftId member the ShiftId member takes priority.
        /// </summary>
        [DataMember]
        public string ShiftName { get; set; }

        /// <summary>
        /// When ShiftId member and ShiftName member are empty, then this member decides to which date the assignments shall be applied.
        /// All shifts at the given data and the assignments for these shifts will then be set-up according to the given assignment data.
        /// All shift assignments for all shifts of the opposite organization will be deleted by this operation. So you should make sure that this
        /// property only tells you hat you really want to. Keep in mind that the API-Server cannot decide this because of the synchronization services.
        /// </summary>
        [DataMember]
        public DateTime? ShiftDate { get; set; }

        /// <summary>
        /// When this member is true, the shift shall be activated after the shift assignments are applied. The shift and its assignments
        /// are treated as if they would be already active.
        /// </summary>
        [DataMember]
        public bool ActivateShift { get; set; }

        /// <summary>
        /// When this member is true, the shift shall be activated after the shift assignments are applied. When there
        /// are local integrations which are not already running or which from the viewpoint of the Server not are ready to accept work,
        /// the shift can partially be activated - but the integrations which are ready to work with the given the shift assignments
        /// will start activation only for the functions on the ready integrations side.
        /// </summary>
        [DataMember]
        public bool PartialActivation { get; set; }

        /// <summary>
        /// Contains the List with the Location Assignments for the new shift assignments.
        /// </summary>
        [DataMember]
        public IEnumerable<LocationAssignmentsDataContract> LocationAssignments { get; set; }

        /// <summary>
        /// Contains the List with the Unit Assignments for the new shift assignments.
        /// </summary>
        [DataMember]
        public IEnumerable<UnitAssignmentsDataContract> UnitAssignments { get; set; }

        /// <summary>
        /// Contains the List with the Team Assignments for the new shift assignments.
        /// </summary>
        [DataMember]
        public IEnumerable<TeamAssignmentsDataContract> TeamAssignments { get; set; }

        /// <summary>
        /// This member tells what static assignments shall be removed before the new shift assignments will be applied.
        /// </summary>
        [DataMember]
        public DeleteShiftAssignmentsEnum? AutomaticShiftAssignmentRemoval { get; set; }

        /// <summary>
        /// This is just an optional attribute. If set without empty-guid, the backend will check if this guid (thats like a revision kind of info) would be obsolete.
        /// So when it is set and the backend recognize the obsolescence - there will be an Fault Exception.
        /// </summary>
        [DataMember]
        public Guid? UserAssignmentsVersion { get; set; }
    }
}
