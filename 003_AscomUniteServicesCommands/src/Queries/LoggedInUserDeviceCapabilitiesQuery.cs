using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Asks for device capabilities. UserId and DeviceAddressId can each be left null.
    /// </summary>
    [DataContract]
    public class LoggedInUserDeviceCapabilitiesQuery : Query
    {
        /// <summary>
        /// Gets or sets the user Id.
        /// </summary>
        [DataMember]
        public int? UserId { get; set; }

        /// <summary>
        /// Gets or sets the Id of the device address for which to fetch user's device capabilities.
        /// </summary>
        [DataMember]
        public int? DeviceAddressId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the query only shared devices.
        /// </summary>
        [DataMember]
        public bool SharedDevicesOnly { get; set; }
    }
}
