/*
 * A fault reported for a module, tied to it by ModuleId, with the fault kind, exception kind,
 * synchronization kind and a description.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleFaultDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public ModuleFaultKindDataContract Kind { get; set; }

        [DataMember]
        public ModuleFaultExceptionKindDataContract ExceptionKind { get; set; }

        [DataMember]
        public ModuleSynchronizationKindDataContract SynchronizationKind { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
