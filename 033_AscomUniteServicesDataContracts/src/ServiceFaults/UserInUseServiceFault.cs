/*
 * Fault listing OrganizationsWithActiveAssignments as integer ids beside the handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class UserInUseServiceFault : ServiceFault
    {
        [DataMember]
        public IEnumerable<int> OrganizationsWithActiveAssignments { get; set; }
    }
}
