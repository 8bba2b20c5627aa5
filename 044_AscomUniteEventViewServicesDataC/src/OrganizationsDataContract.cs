/*
 * Wraps a sequence of organization ids so they travel as one contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class OrganizationsDataContract
    {
        [DataMember]
        public IEnumerable<int> Organizations { get; set; }
    }
}
