/*
 * Fault that adds an integer CategoryId to the inherited handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class InvalidMemberCategoryForMulticastGroupServiceFault : ServiceFault
    {
        [DataMember]
        public int CategoryId { get; set; }
    }
}
