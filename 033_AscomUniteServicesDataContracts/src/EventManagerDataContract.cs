using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// A bridge or integration event manager and the versions of its subscription database.
    /// </summary>
    [DataContract]
    public class EventManagerDataContract
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Row version bytes for concurrency checks.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the address.  This typically follow:  ta:{ip-address}.  {ta = bridge type,  
        /// ip-address = integration DNS name or IP address 
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the integration id.
        /// </summary>
        /// <value>
        /// The integration id.
        /// </value>
        [DataMember]
        public int IntegrationId { get; set; }

        /// <summary>
        /// Gets or sets the version of the event-subscriptions DB resource file provided by the integration.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the version date.
        /// </summary>
        /// <value>
        /// The version date.
        /// </value>
        [DataMember]
        public DateTime VersionDate { get; set; }

        /// <summary>
        /// Not serialized; the database blobs never travel with this contract.
        /// </summary>
        public byte[] FactoryDb { get; set; }

        /// <summary>
        /// Current database blob, kept only locally.
        /// </summary>
        public byte[] CurrentDb { get; set; }

        #endregion Public Properties
    }
}
