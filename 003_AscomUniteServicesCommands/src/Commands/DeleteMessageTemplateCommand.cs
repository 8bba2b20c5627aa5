/*
 * Asks for removal of one message template by Guid; Validate requires a non-empty Guid.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteMessageTemplateCommand : Command
    {
        public DeleteMessageTemplateCommand(Guid id)
        {
            MessageTemplateId = id;
        }

        /// <summary>
        /// Gets or sets the message template identifier.
        /// </summary>
        /// <value>
        /// The message template identifier.
        /// </value>
        [DataMember]
        public Guid MessageTemplateId { get; set; }

        public override bool Validate()
        {
            // Empties the existing dictionary instead of replacing it, so only this call's result
            // is reported; Errors must already exist for Clear to run.
            Errors.Clear();

            if (MessageTemplateId == Guid.Empty)
            {
                Errors.Add(nameof(MessageTemplateId), "Id to delete must be specified");
            }

            return !this.Errors.Any();
        }
    }
}
