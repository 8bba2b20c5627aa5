using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    ///     Removes the <see cref="Ascom.Unite.Services.DataContracts.Entities.DeviceTypeWithCategory"/>s associated with
    ///     switchboard integration from the <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.
    /// </summary>
    [DataContract]
    public class RemoveDeviceTypeWithCategoryFromUserCommand: Command
    {

        /// <summary>
        ///     Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to remove
        ///     <see cref="Ascom.Unite.Services.DataContracts.Entities.DeviceTypeWithCategory"/>s from.
        /// </summary>
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// <para>
        /// <see cref="Ascom.Unite.Services.DataContracts.Entities.DeviceTypeWithCategory"/> specifiers to remove from the scope, see <see cref="SwitchDataContract.DeviceTypeWithCategory"/>.
        /// The fields are: Kind, category or key.
        /// </para>
        /// </summary>
        /// <seealso cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>
        [DataMember]
        public IEnumerable<int>? DeviceTypeWithCategoryIds { get; set; }

        /// <summary>
        /// Changed user scopes should be via a user CTI session, which should be notified, not via a message box on WPF.
        /// </summary>
        [DataMember]
        public bool NoUserNotification { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // The user id is included so separate commands can be told apart in log output; the id
            // list and the notification flag are left out.
            return $"{nameof(RemoveDeviceTypeWithCategoryFromUserCommand)}. UserId={this.UserId}";
        }
    }
}
