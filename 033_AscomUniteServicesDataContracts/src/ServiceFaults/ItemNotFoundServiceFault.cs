/*
 * Fault adding a Name string to the inherited handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ItemNotFoundServiceFault : ServiceFault
    {
        [DataMember]
        public string Name { get; set; }
    }
}
