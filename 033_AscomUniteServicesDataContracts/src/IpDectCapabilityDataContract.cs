namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the capabilities of an IP DECT device.
    /// </summary>
    [DataContract]
    public class IpDectCapabilityDataContract
    {
        /// <summary>
        /// Gets or sets the PBX protocol kind.
        /// </summary>
        [DataMember]
        public PbxProtocolKindDataContract PbxProtocol { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether broadcast messages are supported.
        /// </summary>
        [DataMember]
        public bool Broadcast { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether multicast messages are supported.
        /// </summary>
        [DataMember]
        public bool Multicast { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device confirmation, ie voice call acknowledgement, interface is the primary interface.
        /// </summary>
        [DataMember]
        public bool Primary { get; set; }

        /// <summary>
        /// Gets or sets the IP address for the confirmation, ie voice call acknowledgement, interface if the primary interface is not used.
        /// </summary>
        [DataMember]
        public string SecondaryIpAddress { get; set; }

        /// <summary>
        /// Gets or sets the relation to be used for returning the voice call result.
        /// </summary>
        [DataMember]
        public RelationDataContract Relation { get; set; }
    }
}
