using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    /// <summary>
    /// UserId and GroupId show which owner the address has. Both may be null.
    /// </summary>
    [DataContract]
    public class UniteAddressBelongsToUserOrGroupContract
    {
        /// <summary>
        /// The CallId of the address.
        /// </summary>
        [DataMember]
        public string CallId { get; set; }

        /// <summary>
        /// If not null the address belongs to the specified user.
        /// </summary>
        [DataMember]
        public int? UserId { get; set; }

        /// <summary>
        /// This is the user id of the currently logged in user.
        /// A memo for context broadcasting.
        /// </summary>
        [DataMember]
        public int? CurrentUserId { get; set; }

        /// <summary>
        /// If not null the address belongs to the specified group.
        /// </summary>
        [DataMember]
        public int? GroupId { get; set; }

        /// <summary>
        /// The SubAddress of the address.
        /// </summary>
        [DataMember]
        public string SubAddress { get; set; }

        /// <summary>
        /// The Ip of the address.
        /// </summary>
        [DataMember]
        public string Ip { get; set; }

        /// <summary>
        /// The Service of the address.
        /// </summary>
        [DataMember]
        public string Service { get; set; }

        /// <summary>
        /// True if the address belongs to the specified user and is the user's main device address.
        /// </summary>
        [DataMember]
        public bool IsUserMainDeviceAddress { get; set; }

        /// <summary>
        /// The id of the device address.
        /// </summary>
        [DataMember]
        public int? DeviceAddressId { get; set; }
    }
}
