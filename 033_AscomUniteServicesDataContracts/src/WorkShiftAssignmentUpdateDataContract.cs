/*
 * Bundles assignments to add and assignments to remove in one update; either sequence stays null
 * if unset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftAssignmentUpdateDataContract
    {
        [DataMember]
        public IEnumerable<WorkShiftAssignmentDataContract> AddedAssignments { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftAssignmentDataContract> RemovedAssignments { get; set; }
    }
}
