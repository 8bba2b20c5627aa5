using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    ///     Associates the <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>s associated with
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.Site"/> with the
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class AddDeviceAddressUserCommand : Command
    {

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to add
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es to.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        ///     Due to EF issue that entities with multiple inheritance fail, there is no information in the API about
        ///     ServerEndpointId. It is just here for backward compatibility now.
        /// </summary>
        [DataMember, Obsolete("No need to set this anymore.")]
        public int ServerEndpointId { get; set; }

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.Site"/> the
        ///     specified <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es resides in,
        ///     make sure the <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es is
        ///     associated with the actual <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.Site"/>.
        /// </summary>
        [DataMember, Obsolete("No need to set this anymore.")]
        public int SiteId { get; set; }

        /// <summary>
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress.Id"/>s to add to the
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>
        [DataMember]
        public IEnumerable<int>? DeviceAddressIds { get; set; }

        /// <summary>
        ///     Due to API change we dont want to remove DeviceAddresses with this command anymore. Use DeleteDeviceAddressUserCommand instead.
        /// </summary>
        [DataMember, Obsolete("You have to use DeleteDeviceAddressUserCommand to delete devices from a user.", false)]
        public bool Replace { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned; the user id and device address ids are not included,
            // so two such commands look alike in log output.
            return GetType().Name;
        }

    }
}
