using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Request to rename an existing message template, identified by its Guid.
    /// </summary>
    [DataContract]
    public class UpdateMessageTemplateCommand : Command
    {
        /// <summary>
        /// Gets or sets the message template identifier.
        /// </summary>
        /// <value>
        /// The message template identifier.
        /// </value>
        [DataMember]
        public Guid MessageTemplateId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        public override bool Validate()
        {
            // A fresh dictionary per call, so repeated validation does not throw on duplicate
            // keys.
            Errors = new Dictionary<string, string>();

            if (MessageTemplateId == Guid.Empty)
            {
                Errors.Add(nameof(MessageTemplateId), "Id to update must be specified");
            }

            // Unlike the add command, a whitespace-only name passes here.
            if (string.IsNullOrEmpty(Name))
            {
                Errors.Add(nameof(Name), "Cannot be empty");
            }

            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
