namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Get logged in user by device address id.
    /// </summary>
    [DataContract]
    public class LoggedInUserByDeviceAddressQuery : Query
    {
        /// <summary>
        /// Gets or sets the device address id.
        /// </summary>
        [DataMember]
        public int DeviceAddressId { get; set; }
    }
}
