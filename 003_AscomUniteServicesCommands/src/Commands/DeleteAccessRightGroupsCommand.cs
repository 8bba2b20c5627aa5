using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Removes the <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>s associated with
    /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/> from the
    /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class DeleteAccessRightGroupsCommand : Command
    {

        /// <summary>
        /// Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to remove
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>s from.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/> the
        /// specified <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>s resides in,
        /// make sure the <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>s is
        /// associated with the actual <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/>
        /// instance.
        /// </summary>
        [DataMember]
        public int ServerEndpointId { get; set; }

        /// <summary>
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/> keys to remove from the
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>
        [DataMember]
        public IEnumerable<Guid> AccessRightGroups { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned; the user id, endpoint id and group keys are not
            // included in the text.
            return GetType().Name;
        }

    }
}
