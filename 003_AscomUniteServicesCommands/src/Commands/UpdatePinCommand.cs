using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// <para>Set PIN for <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/>.</para>
    /// </summary>
    [DataContract]
    public class UpdatePinCommand: Command
    {

        /// <summary>
        /// Id of <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.User"/> to change PIN for.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// PIN to set.
        /// </summary>
        [DataMember]
        public string Pin { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

        /// <inheritdoc />
        public override string ToString()
        {
            // Only the type name is returned, so the PIN value never appears in logged or
            // formatted output of this command.
            return GetType().Name;
        }
    }
}
