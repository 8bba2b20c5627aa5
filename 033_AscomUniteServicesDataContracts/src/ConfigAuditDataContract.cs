namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Representation of the configuration audit object
    /// </summary>
    [DataContract]
    public class ConfigAuditDataContract
    {
        /// <summary>
        /// Gets or sets the id of the record
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets json string representing configuratin audit
        /// </summary>
        [DataMember]
        public byte[]? JsonData { get; set; }
    }
}
