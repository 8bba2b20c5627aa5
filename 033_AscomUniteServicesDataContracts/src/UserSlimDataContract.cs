/*
 * Carries a reduced view of a user: id, timestamp, name parts, user name, site, organization ids
 * and access groups. It repeats member names of the full user contract but does not derive from
 * it, so neither type can be cast to the other.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class UserSlimDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Initials { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public IEnumerable<int> Organizations { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> AccessGroups { get; set; }
    }
}
