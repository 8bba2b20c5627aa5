/*
 * Role with a Guid id, a name, a lock flag and the claims it grants.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class RoleDataContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Locked { get; set; }

        [DataMember]
        public IEnumerable<ClaimDataContract> Claims { get; set; }
    }
}
