/*
 * Reports the outcome of a work shift assignment operation: success, the affected user and team
 * ids, whether the active work shift is affected, and a Guid assignments version.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftAssignmentOperationResultDataContract
    {
        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public IEnumerable<int> TeamIds { get; set; }

        [DataMember]
        public bool AffectsActiveWorkShift { get; set; }

        [DataMember]
        public Guid UserAssignmentsVersion { get; set; }
    }
}
