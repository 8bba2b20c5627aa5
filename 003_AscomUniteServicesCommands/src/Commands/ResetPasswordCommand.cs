using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// <para>Reset user password to <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.</para>
    /// </summary>
    [DataContract]
    public class ResetPasswordCommand : Command
    {

        /// <summary>
        /// Id of user to change password for.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// A password.
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned, so the plain-text password is kept out of any
            // formatted output of this command.
            return GetType().Name;
        }
    }
}
