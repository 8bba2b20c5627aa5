using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// This class has no DataContract attribute, so the DataMember attributes here take no effect
    /// under DataContractSerializer.
    /// </summary>
    public class CreateTaskDataContract
    {
        [DataMember]
        public uint LocationId { get; set; }

        [DataMember]
        public string AlertText { get; set; }

        [DataMember]
        public string AlertTextComment { get; set; }

        /// <summary>
        /// How long it is to wait for the caregiver to respond before overdue is activted.
        /// A value of zero will disable the presence feature.
        /// </summary>
        [DataMember]
        public uint UserPresenceLevel { get; set; }

        [DataMember]
        public Guid? OrigActionId { get; set; }

        /// <summary>
        /// Unsigned, so negative timeouts cannot be expressed.
        /// </summary>
        [DataMember]
        public uint OverdueTimeout { get; set; }
    }
}
