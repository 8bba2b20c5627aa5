/*
 * Requests deletion of a sent alert that is identified only by its id.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SendDeleteAlertCommand : Command
    {
        [DataMember]
        public int Id { get; set; }

        public override string ToString()
        {
            return $"{nameof(SendDeleteAlertCommand)} id: {Id}";
        }

        /// <summary>
        /// Reuses the shared id check with the inherited Errors, so the command is valid only when
        /// Id is 1 or more.
        /// </summary>
        public override bool Validate()
        {
            return SendUpdateAlertCommand.ValidateId(Id, Errors);
        }
    }
}
