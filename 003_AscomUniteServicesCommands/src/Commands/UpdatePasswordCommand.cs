using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// <para>Set password for <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.</para>
    /// </summary>
    [DataContract]
    public class UpdatePasswordCommand: Command
    {

        /// <summary>
        /// Id of user to change password for.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Valid old password in plain text.
        /// </summary>
        [DataMember]
        public string OldPassword { get; set; }

        /// <summary>
        /// New password in plain text.
        /// </summary>
        [DataMember]
        public string NewPassword { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {

            // Only the type name is returned, so the plain-text old and new passwords never reach
            // log output that formats this command.
            return GetType().Name;
        }

    }
}
