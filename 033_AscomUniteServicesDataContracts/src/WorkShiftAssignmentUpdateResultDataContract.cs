/*
 * Pairs an operation result summary with the full work shift assignment records it concerns.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftAssignmentUpdateResultDataContract
    {
        [DataMember]
        public WorkShiftAssignmentOperationResultDataContract OperationResult { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftAssignmentDataContract> WorkShiftAssignments { get; set; }
    }
}
