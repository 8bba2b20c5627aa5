/*
 * Extends the team contract with an optional icon as raw bytes and a linked messaging group, both
 * serialized along with the inherited team members.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class TeamWithOptionalIconDataContract : TeamDataContract
    {
        /// <summary>
        /// The icon represented as byte array.
        /// </summary>
        [DataMember]
        public byte[] UploadedIcon { get; set; }

        [DataMember]
        public MessagingGroupDataContract MessagingGroup { get; set; }
    }
}
