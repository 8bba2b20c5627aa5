namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Contract for the Integration Engine rest interface.
    /// </summary>
    public class IntegrationEngineDataContract
    {
        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        [DataMember]
        public string Ip { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the Prototype information for the Integration Message.
        /// </summary>
        [DataMember]
        public MessagePrototypeDataContract MessagePrototype { get; set; }     
    }
}
