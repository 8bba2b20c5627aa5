/*
 * Pairs a user id with a default voice number, both given at construction; Validate checks only
 * the id, so a null or empty number passes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SetDefaultVoiceNumberCommand: Command
    {

        /// <summary>
        /// The only constructor; it stores both values with no checks of its own.
        /// </summary>
        public SetDefaultVoiceNumberCommand(int userId, string? defaultVoiceNumber)
        {
            this.UserId = userId;
            this.DefaultVoiceNumber = defaultVoiceNumber;
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string? DefaultVoiceNumber { get; set; }

        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // Ids below 1, such as 0 or -3, are rejected.
            if (this.UserId < 1)
            {
                this.Errors.Add(nameof(this.UserId), "Not a valid user id");
            }

            return !this.Errors.Any();
        }

    }
}
