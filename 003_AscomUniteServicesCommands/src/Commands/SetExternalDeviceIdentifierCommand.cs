/*
 * Pairs a user id with an external device identifier, both given at construction; Validate checks
 * only the id, so a null or empty identifier is accepted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SetExternalDeviceIdentifierCommand: Command
    {

        /// <summary>
        /// The only constructor; it stores both values without checking them.
        /// </summary>
        public SetExternalDeviceIdentifierCommand(int userId, string? externalDeviceIdentifier)
        {
            this.UserId = userId;
            this.ExternalDeviceIdentifier = externalDeviceIdentifier;
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string? ExternalDeviceIdentifier { get; set; }

        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // Ids below 1, such as 0 or -7, are rejected.
            if (this.UserId < 1)
            {
                this.Errors.Add(nameof(this.UserId), "Not a valid user id");
            }

            return !this.Errors.Any();
        }

    }
}
