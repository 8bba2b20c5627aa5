using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    ///     Associates the <see cref="Ascom.Unite.Services.DataContracts.Entities.DeviceTypeWithCategory"/>s associated with
    ///     switchboard integration with the <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class AddDeviceTypeWithCategoryToUserCommand : Command
    {

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to add
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.DeviceTypeWithCategory"/>s to.
        /// </summary>
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// <para>
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.DeviceTypeWithCategory"/>specifiers to add to the scope, see <see cref="SwitchDataContract.DeviceTypeWithCategory"/>.
        /// The fields are: Kind, category and key.
        /// </para>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>
        [DataMember]
        public IEnumerable<int>? DeviceTypeWithCategoryIds { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // The user id is included so separate commands can be told apart in log output; the id
            // list is left out, so its length does not affect the text.
            return $"{nameof(AddDeviceTypeWithCategoryToUserCommand)}. UserId={this.UserId}";
        }

    }
}
