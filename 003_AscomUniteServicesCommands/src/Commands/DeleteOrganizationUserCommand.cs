using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    ///     Removes the <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>s associated with
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/> from the
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class DeleteOrganizationUserCommand : Command
    {

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to remove
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>s from.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/> the
        ///     specified <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>s resides in,
        ///     make sure the <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>s is
        ///     associated with the actual <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/>
        ///     instance.
        /// </summary>
        [DataMember]
        public int ServerEndpointId { get; set; }

        /// <summary>
        /// <para>
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/> ids to remove from the
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
        /// </para>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }



        /// <summary>
        /// <para>
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>.ExternalID to remove from the
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
        /// </para>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>
        [DataMember]
        public IEnumerable<string> ExternalOrganizationIds { get; set; }
        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned; the user, endpoint and organization ids are left out
            // of the text.
            return GetType().Name;
        }
    }
}
