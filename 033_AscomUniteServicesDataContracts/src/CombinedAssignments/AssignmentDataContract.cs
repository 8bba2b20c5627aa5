/*
 * Serializable record of one assignee in the combined assignment contracts, naming a user, a team,
 * a call id and a device address; every member is a string or nullable int, so any may be absent.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts.CombinedAssignments
{
    [DataContract]
    public class AssignmentDataContract
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public int? UserId { get; set; }

        [DataMember]
        public string TeamName { get; set; }

        [DataMember]
        public int? TeamId { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public int? DeviceAddressId { get; set; }
    }
}
