/*
 * Serializable directory domain record implementing IDataContract, with an integer id, a
 * byte-array timestamp, the domain name and a flag for whether the PIN is set by the directory.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ActiveDirectoryContract : IDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public bool PinSetByAd { get; set; }
    }
}
