using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    ///     Removes the <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>s associated with
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.Site"/> from the
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class DeleteDeviceAddressUserCommand : Command
    {

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to remove
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es from.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/> the
        ///     specified <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es resides in,
        ///     make sure the <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es is
        ///     associated with the actual <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/>
        ///     instance.
        /// </summary>
        [DataMember]
        public int ServerEndpointId { get; set; }

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.Site"/> the
        ///     specified <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es resides in,
        ///     make sure the <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>es is
        ///     associated with the actual <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.Site"/>.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress.Id"/>s to remove from the
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Sites.DeviceAddress"/>
        [DataMember]
        public IEnumerable<int>? DeviceAddressIds { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned; the user, endpoint, site and device address ids are
            // left out of the text.
            return GetType().Name;
        }

    }
}
