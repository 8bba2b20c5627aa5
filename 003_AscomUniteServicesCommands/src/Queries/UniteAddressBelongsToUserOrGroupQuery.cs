/*
 * Serializable query holding a list of sub-address, IP and service triples, each in its own small
 * contract, to be checked as belonging to a user or a group.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class SubAddressIpAndService
    {
        [DataMember]
        public string SubAddress { get; set; }
  
        [DataMember]
        public string Ip { get; set; }

        [DataMember]
        public string Service { get; set; }
    }

    [DataContract]
    public class UniteAddressBelongsToUserOrGroupQuery : Query
    {
        [DataMember]
        public IEnumerable<SubAddressIpAndService> UniteAddresses { get; set; }
    }
}
