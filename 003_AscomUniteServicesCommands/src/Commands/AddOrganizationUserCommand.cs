using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    ///     Associates the <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>s associated with
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.SwitchboardIntegration"/> with the
    ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class AddOrganizationUserCommand : Command
    {

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to add
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>s to.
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
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/> ids to add to the
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
        /// </para>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }




        /// <summary>
        /// <para>
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>.ExternalID to add to the
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
        /// </para>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Organizations.Organization"/>
        [DataMember]
        public IEnumerable<string> ExternalOrganizationIds { get; set; }


        /// <summary>
        ///     True to replace existing, false to append.
        /// </summary>
        [DataMember]
        public bool Replace { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned; neither the internal organization ids nor the
            // external ids appear in the text, so log lines cannot tell two such commands apart.
            return GetType().Name;
        }

    }
}
