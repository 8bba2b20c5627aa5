/*
 * Serializable description of one client: its id, its version with client- and server-version
 * support flags, role flags, site, activation state and time, description, credentials and nested
 * settings.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ClientDataContract
    {
        [DataMember]
        public Guid ClientId { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// The support flags are plain bools, so an unset flag arrives as false.
        /// </summary>
        [DataMember]
        public bool IsVersionSupported { get; set; }

        [DataMember]
        public string MinimumSupportedServerVersion { get; set; }

        [DataMember]
        public bool IsServerVersionSupported { get; set; }

        [DataMember]
        public bool IsAutomatic { get; set; }

        [DataMember]
        public bool IsDispatchClient { get; set; }

        [DataMember]
        public bool IsDispatchClientDefault { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// Carried as an opaque byte array; nothing in this contract reads or compares it.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public bool Activated { get; set; }

        [DataMember]
        public DateTime? ActivatedTime { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public EventViewClientSettingsDataContract Settings { get; set; }
    }
}
