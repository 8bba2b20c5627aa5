/*
 * Fault giving conflicting input numbers as one string plus two separate counts; nothing in this
 * type keeps the counts consistent with the string.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DeviceAddressNotUniqueServiceFault : ServiceFault
    {
        [DataMember]
        public string ConflictingInputNumbers { get; set; }

        [DataMember]
        public int ConflictingInputNumbersCount { get; set; }

        [DataMember]
        public int NotListedConflictingInputNumbersCount { get; set; }
    }
}
