/*
 * WCF result of setting work-shift assignments: the updated assignments, the affected work shift,
 * and two flags that report whether the active shift and the user assignments changed.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class SetWorkShiftAssignmentsResultDataContract
    {
        [DataMember]
        public IEnumerable<WorkShiftAssignmentDataContract> UpdatedAssignments { get; set; }

        [DataMember]
        public WorkShiftDataContract WorkShift { get; set; }

        [DataMember]
        public bool ActiveShiftChanged { get; set; }

        [DataMember]
        public bool UserAssignmentsWasChanged { get; set; }
    }
}
