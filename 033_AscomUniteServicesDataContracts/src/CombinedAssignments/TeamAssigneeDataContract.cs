/*
 * Serializable team assignee naming a user by name or id plus a call id and device address id;
 * unlike AssignmentDataContract it carries no team fields.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts.CombinedAssignments
{
    [DataContract]
    public class TeamAssigneeDataContract
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public int? UserId { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public int? DeviceAddressId { get; set; }
    }
}
