/*
 * Fault naming a property in PropertyName and giving ConflictingIdentifiers as one string rather
 * than a list.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PropertyNotUniqueServiceFault : ServiceFault
    {
        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public string ConflictingIdentifiers { get; set; }
    }
}
