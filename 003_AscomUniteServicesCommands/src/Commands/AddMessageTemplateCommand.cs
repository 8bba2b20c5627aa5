/*
 * Describes creating a message template from a caller-supplied Guid and name. The constructor
 * fills both values, and Validate checks them through AddError, which writes into the inherited
 * Errors dictionary.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddMessageTemplateCommand : Command
    {
        public AddMessageTemplateCommand(Guid id, string name)
        {
            MessageTemplateId = id;
            Name = name;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the unique message template identifier.
        /// </summary>
        /// <value>
        /// The message template identifier.
        /// </value>
        [DataMember]
        public Guid MessageTemplateId { get; set; }

        public override bool Validate()
        {
            // Whitespace-only names fail here, as do null or empty ones.
            if (string.IsNullOrWhiteSpace(Name))
            {
                AddError(nameof(Name), "Cannot be empty");
            }

            if (MessageTemplateId == Guid.Empty)
            {
                AddError(nameof(MessageTemplateId), "Cannot be empty");
            }

            // Errors is neither created nor cleared here, so entries present before the call also
            // make the result false.
            return !Errors.Any();
        }

        /// <summary>
        /// Sets rather than adds, so a repeated key keeps only the latest message: AddError("Name",
        /// "a") then AddError("Name", "b") leaves "b".
        /// </summary>
        private void AddError(string key, string error)
        {
            if (!Errors.ContainsKey(key))
            {
                Errors.Add(key, string.Empty);
            }

            Errors[key] = error;
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
