/*
 * Pairs a user id with a call id, sent under the keys "userId" and "callId".
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class AssigneeDataContract
    {
        [DataMember(Name = "userId")]
        public int UserId { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }
    }
}
