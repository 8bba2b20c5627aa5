/*
 * Fault carrying NumberOfUserAssignments as an integer beside the handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class UserAssignmentsExistForEventServiceFault : ServiceFault
    {
        [DataMember]
        public int NumberOfUserAssignments { get; set; }
    }
}
