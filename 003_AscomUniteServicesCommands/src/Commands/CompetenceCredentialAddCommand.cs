/*
 * Carries a competence credential's name, abbreviation, type and linked user role IDs. Validate
 * requires a Name and limits Name, Abbreviation and Type to 100, 6 and 15 characters. Each call
 * rebuilds Errors, and the update subclass relies on that before adding its own checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class CompetenceCredentialAddCommand : Command
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Abbreviation { get; set; }

        [DataMember]
        public string Type { get; set; }
        
        [DataMember]
        public IEnumerable<int> UserRoleIds { get; set; }

        public override string ToString()
	        => Name;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(Name))
            {
                Errors.Add(nameof(Name), "Name must be specified");
            }

            // An empty Name fails the check above and cannot also exceed 100 characters, so Name
            // gets at most one entry and Add never meets a duplicate key.
            if (Name != null && Name.Length > 100)
            {
                Errors.Add(nameof(Name), "Name must not be longer than 100 characters");
            }

            // A null Abbreviation or Type is allowed and only their length is limited, so a
            // 7-character abbreviation fails.
            if (Abbreviation != null && Abbreviation.Length > 6)
            {
                Errors.Add(nameof(Abbreviation), "Abbreviation must not be longer than 6 characters");
            }

            if (Type != null && Type.Length > 15)
            {
                Errors.Add(nameof(Type), "Type must not be longer than 15 characters");
            }

            return Errors.Any() == false;
        }
    }
}
