/*
 * Result record that pairs a sequence of user assignments with a Guid version value for that set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class GetUserAssignmentsLiteResultDataContract
    {
        [DataMember]
        public IEnumerable<UserAssignmentLiteDataContract> Assignments { get; set; }

        [DataMember]
        public Guid UserAssignmentsVersion { get; set; }
    }
}
