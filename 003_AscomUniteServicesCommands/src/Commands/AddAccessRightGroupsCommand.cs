using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Associates the <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>s associated with
    /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/> with the
    /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class AddAccessRightGroupsCommand : Command
    {

        /// <summary>
        /// Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to add
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>s to.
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
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/> keys to add to the
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.AccessRightGroup"/>
        [DataMember]
        public IEnumerable<Guid> AccessRightGroups { get; set; }

        /// <summary>
        /// True to replace existing, false to append.
        /// </summary>
        [DataMember]
        public bool Replace { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned; the user id, endpoint id and group keys are not part
            // of the text, so log lines cannot tell two such commands apart.
            return GetType().Name;
        }
    }
}
