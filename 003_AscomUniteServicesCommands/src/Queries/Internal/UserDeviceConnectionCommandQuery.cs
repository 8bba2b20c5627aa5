namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// Connect a device for a user.
    /// </summary>
    [DataContract]
    public class UserDeviceConnectionCommandQuery : Query
    {
        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        [DataMember]
        public ModeEnum Mode { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the user user service id.
        /// </summary>
        [DataMember]
        public int UusId { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets device identifiers a logged in user should be connected to.
        /// </summary>
        [DataMember]
        public IEnumerable<int> UserOrganizationIdsOverride { get; set; }

        /// <summary>
        /// Gets or sets the sim card identifier.
        /// </summary>
        [DataMember]
        public string SimCardIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        [DataMember]
        public string DeviceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the sip id.
        /// </summary>
        [DataMember]
        public string SipId { get; set; }

        /// <summary>
        /// Gets or sets the service.
        /// </summary>
        [DataMember]
        public string Service { get; set; }

        /// <summary>
        /// Gets or sets the number address.
        /// </summary>
        [DataMember]
        public string NumberAddress { get; set; }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        [DataMember]
        public string Ip { get; set; }

        /// <summary>
        /// Gets or sets the module kind.
        /// </summary>
        [DataMember]
        public ModuleTypeDataContract ModuleKind { get; set; }

        /// <summary>
        /// Gets or sets availability capabilities like true, false, CallMe or empty list if it should not be updated.
        /// </summary>
        [DataMember]
        public IEnumerable<string> AvailabilityCapabilities { get; set; }

        /// <summary>
        /// Gets or sets destination addresses to force the connection on (-D)
        /// </summary>
        [DataMember]
        public IEnumerable<string> LoggedInDeviceIdentifiers { get; set; }

        /// <summary>
        /// Gets or sets the external device identifier.
        /// </summary>
        [DataMember]
        public string ExternalDeviceIdentifier { get; set; }

        /// <summary>
        /// Gets and sets the reachable flag
        /// </summary>
        [DataMember]
        public bool? Reachable { get; set; }

        /// <summary>
        /// Available commands for user device connections.
        /// </summary>
        public enum ModeEnum
        {
            /// <summary>
            /// Connect the device.
            /// </summary>
            Connect,

            /// <summary>
            /// Disconnect the device.
            /// </summary>
            Disconnect,

            /// <summary>
            /// Update the device information.
            /// </summary>
            Update,

            /// <summary>
            /// Query all connections.
            /// </summary>
            All
        }
    }
}
