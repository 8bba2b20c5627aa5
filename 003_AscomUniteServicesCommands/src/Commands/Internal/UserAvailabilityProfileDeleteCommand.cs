/*
 * Names a profile to delete, set through the only constructor; Validate rebuilds Errors and
 * rejects a null, empty or whitespace-only name.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.Commands.Commands.Internal
{
    [DataContract]
    public class UserAvailabilityProfileDeleteCommand : Command
    {
        /// <summary>
        /// No parameterless constructor is declared, so every caller must pass a name.
        /// </summary>
        public UserAvailabilityProfileDeleteCommand(string name) => this.Name = name;

        [DataMember]
        public string? Name { get; set; }
        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(this.Name))
            {
                this.Errors.Add(nameof(this.Name), "Not a valid UserAvailabilityProfile name.");
            }

            return !this.Errors.Any();
        }
    }
}
