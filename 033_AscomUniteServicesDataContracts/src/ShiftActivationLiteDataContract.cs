/*
 * WCF contract for one shift activation. It holds lists of user assignments and work-shift
 * assignments for the base, dynamic and static groups. It also holds a list of pushed user
 * assignments, the account that activated the shift, and the activation time.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ShiftActivationLiteDataContract
    {
        [DataMember]
        public IEnumerable<UserAssignmentLiteDataContract> BaseUserAssignments { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftAssignmentLiteDataContract> BaseWorkShiftAssignmentsLite { get; set; }

        [DataMember]
        public IEnumerable<UserAssignmentLiteDataContract> DynamicUserAssignments { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftAssignmentLiteDataContract> DynamicWorkShiftAssignmentsLite { get; set; }

        [DataMember]
        public IEnumerable<UserAssignmentLiteDataContract> StaticUserAssignments { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftAssignmentLiteDataContract> StaticWorkShiftAssignmentsLite { get; set; }

        /// <summary>
        /// The pushed group has only a user assignment list, with no matching work-shift list.
        /// ActivatedAssignmentsBlob groups its data into the same base, dynamic, static and pushed
        /// sets, and its pushed set has no work-shift list either.
        /// </summary>
        [DataMember]
        public IEnumerable<UserAssignmentLiteDataContract> PushedUserAssignments { get; set; }

        [DataMember]
        public string ActivatedByUserAccount { get; set; }

        [DataMember]
        public DateTime ActivationDateTime { get; set; }
    }
}
