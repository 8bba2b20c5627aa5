/*
 * Names a new user role and lists competence credential ids; Validate rebuilds Errors and checks
 * only the name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UserRoleAddCommand: Command
    {

        [DataMember]
        public string Name { get; set; }


        [DataMember]
        public IEnumerable<int> CompetenceCredentialIds { get; set; }

        /// <inheritdoc />
        public override string ToString() => Name ?? "(null)";


        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // The two name checks exclude each other, empty against longer than 40, so the shared
            // Name key is added at most once: 40 characters passes, 41 fails.
            if (string.IsNullOrEmpty(this.Name))
            {
                this.Errors.Add(nameof(this.Name), $"{nameof(this.Name)} must be specified");
            }


            if (this.Name != null && this.Name.Length > 40)
            {
                this.Errors.Add(nameof(this.Name), $"{nameof(this.Name)} must not be longer than 40 characters");
            }

            return !this.Errors.Any();
        }
    }
}
