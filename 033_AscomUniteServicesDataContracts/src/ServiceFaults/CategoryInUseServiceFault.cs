/*
 * Fault adding a CategoryName string to the inherited handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CategoryInUseServiceFault : ServiceFault
    {
        [DataMember]
        public string CategoryName { get; set; }
    }
}
