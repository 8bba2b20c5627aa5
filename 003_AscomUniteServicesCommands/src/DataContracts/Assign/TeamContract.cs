/*
 * A team record with id, timestamp, name, kind and two flags, all of them serialized.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts.Assign
{
    [DataContract]
    public class TeamContract
    {
        [DataMember] public int Id { get; set; }
        /// <summary>
        /// Serialized as a byte array, and nothing in this class reads it.
        /// </summary>
        [DataMember] public byte[] Timestamp { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public TeamKindDataContract Kind { get; set; }
        [DataMember] public bool UseRoles { get; set; }
        [DataMember] public bool HasUploadedIcon { get; set; }
    }
}
