using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Assignment query result for the active shift only.
    /// </summary>
    [DataContract]
    public class GetAssignmentsForActiveShiftResultDataContract
    {
        /// <summary>
        /// The result of the query for WorkShiftAssignmentLites
        /// </summary>
        [DataMember]
        public IEnumerable<WorkShiftAssignmentLiteDataContract> WorkShiftAssignmentsLite { get; set; }

        /// <summary>
        /// The result of the query for UserAssignments
        /// </summary>
        [DataMember]
        public IEnumerable<UserAssignmentLiteDataContract> UserAssignmentsLite { get; set; }

        /// <summary>
        /// For backcompat
        /// </summary>
        [DataMember]
        public DateTime ActivationDateTime { get; set; }

        /// <summary>
        /// for backcompat
        /// </summary>
        [DataMember]
        public string ActivatedByUserAccount { get; set; }
    }
}
