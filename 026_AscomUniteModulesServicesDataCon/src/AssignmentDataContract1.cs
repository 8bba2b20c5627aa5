/*
 * Carries one assignment at a level for a location and event, with assignees as
 * AssigneeDataContract items plus its own callId and userId. Unlike AssignmentDataContract2, it
 * has no flattened string form.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class AssignmentDataContract1
    {
        [DataMember(Name = "level")]
        public int Level { get; set; }

        [DataMember(Name = "locationId")]
        public int LocationId { get; set; }

        [DataMember(Name = "assignees")]
        public AssigneeDataContract[] Assignees { get; set; }

        [DataMember(Name = "eventId")]
        public int EventId { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        [DataMember(Name = "userId")]
        public int UserId { get; set; }
    }
}
