/*
 * Fault adding a free-text Details string to the inherited handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ModifyExternalAssignmentServiceFault : ServiceFault
    {
        [DataMember]
        public string Details { get; set; }
    }
}
